/*
 * Plays one looping background track and any number of sound effects through AudioSources that
 * live on objects kept across scene loads. The background, effect and vibrate switches are stored
 * in PlayerPrefs as 1 or 0. The getters read PlayerPrefs on every call, so an unset key reads as
 * off. The setters store the value and apply it at once as a volume of 1 or 0. Effect sources are
 * kept in a list that Update prunes each frame once they stop, and InitMusic applies the stored
 * switches at startup.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicMgr : MonoSingleton<MusicMgr>
{
    private const string BK_MUSIC_PATH = "Music/Bk/";
    /// <summary>
    /// Prefix for effect clips under a Resources folder; PlaySound("hit") loads "Music/Sound/hit".
    /// </summary>
    private const string SOUND_PATH = "Music/Sound/";
    /// <summary>
    /// These three switch keys hold 1 for on and 0 for off.
    /// </summary>
    private const string BK_Set = "BK_Music_Set";
    private const string SOUND_Set = "SOUND_Music_Set";
    private const string BK_Volume = "BK_Volume";
    private const string SOUND_Volume = "SOUND_Volume";
    private const string Vibrate_set = "Vibrate";

    /// <summary>
    /// Null until the first PlayBkMusic call, which puts it on its own object kept across scene
    /// loads.
    /// </summary>
    AudioSource _bkAudioSource;


    /// <summary>
    /// Every effect source still tracked; CheckSoundOver, StopSound and ClearAllSound remove
    /// entries, and ChangeSoundValue sets their volume.
    /// </summary>
    private List<AudioSource> _soundList = new List<AudioSource>();
    /// <summary>
    /// Gate for new effects, set by OpenAllSound and StopAllSound; it starts true and is not read
    /// from PlayerPrefs.
    /// </summary>
    private bool isonSound = true;


    /// <summary>
    /// One shared host object; each effect adds another AudioSource component to it.
    /// </summary>
    private GameObject _soundObj;

    private bool _BK_Music_IsOpen;

    /// <summary>
    /// Switching off sets the background volume to 0 rather than stopping the source, so the track
    /// keeps running silently.
    /// </summary>
    public bool Bk_Music_IsOpen
    {
        get
        {
            return PlayerPrefs.GetInt(BK_Set) == 1 ? true : false;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(BK_Set, 1);
                MonoSingleton<MusicMgr>.Instance.ChangeBkMusicValue(1);
                _BK_Music_IsOpen = true;
            }
            else
            {
                PlayerPrefs.SetInt(BK_Set, 0);
                MonoSingleton<MusicMgr>.Instance.ChangeBkMusicValue(0);
                _BK_Music_IsOpen = false;
            }
        }
    }

    private bool _SOUND_Music_IsOpen;

    public bool SOUND_Music_IsOpen
    {
        get
        {
            return PlayerPrefs.GetInt(SOUND_Set) == 1 ? true : false;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(SOUND_Set, 1);
                // Sound on/off gates new PlaySound calls and mutes or unmutes the sources already
                // playing.
                MonoSingleton<MusicMgr>.Instance.OpenAllSound();
                _SOUND_Music_IsOpen = true;
            }
            else
            {
                PlayerPrefs.SetInt(SOUND_Set, 0);
                MonoSingleton<MusicMgr>.Instance.StopAllSound();
                _SOUND_Music_IsOpen = false;
            }
        }
    }

    private bool _Vibrate;
    public bool Vibrate
    {
        get
        {
            return PlayerPrefs.GetInt(Vibrate_set) == 1 ? true : false;
        }
        set
        {
            if (value) PlayerPrefs.SetInt(Vibrate_set, 1);
            else PlayerPrefs.SetInt(Vibrate_set, 0);
        }
    }
    private void Update()
    {
        CheckSoundOver();
    }
    /// <summary>
    /// Before the first PlayBkMusic there is no source, and the call does nothing.
    /// </summary>
    public void ChangeBkMusicValue(float value)
    {
        if (_bkAudioSource == null) return;
        _bkAudioSource.volume = value;
    }
    /// <summary>
    /// Only sources already listed change; an effect started later takes its volume from
    /// PlaySound's argument.
    /// </summary>
    public void ChangeSoundValue(float value)
    {
        for (int i = 0; i < _soundList.Count; i++)
        {
            _soundList[i].volume = value;
        }
    }
    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries still to be visited. Destroy removes only
    /// the AudioSource component and leaves the shared object. A looping effect keeps playing and
    /// stays listed until StopSound or ClearAllSound.
    /// </summary>
    private void CheckSoundOver()
    {
        if (_soundList.Count > 0)
        {
            for (int i = _soundList.Count - 1; i >= 0; i--)
            {
                if (_soundList[i].isPlaying == false)
                {
                    GameObject.Destroy(_soundList[i]);
                    _soundList.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// The name goes to ResourceManager without a prefix. Any playing track stops now, and the new
    /// clip starts only when BKMusicLoadOver runs.
    /// </summary>
    public void PlayBkMusic(string bkName)
    {
        if (_bkAudioSource == null)
        {
            GameObject obj = new GameObject();
            obj.name = "BK_MUSIC";
            GameObject.DontDestroyOnLoad(obj);
            _bkAudioSource = obj.AddComponent<AudioSource>();
            _bkAudioSource.loop = true;
        }
        if (_bkAudioSource.isPlaying)
        {
            _bkAudioSource.Stop();
        }

        //使用resourcemanager加载clip
        ResourceManager.LoadAsync(bkName, BKMusicLoadOver);

    }

    private void BKMusicLoadOver(object clips)
    {
        // A result that is not an AudioClip leaves the clip null, and Play then produces no sound.
        _bkAudioSource.clip = clips as AudioClip;
        _bkAudioSource.Play();
    }
    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopBkMusic()
    {
        if (_bkAudioSource != null)
        {
            if (_bkAudioSource.isPlaying)
                _bkAudioSource.Stop();
        }
    }
    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public void PauseBkMusic()
    {
        if (_bkAudioSource != null)
        {
            // Pause keeps the playback position for a later Play; Stop in StopBkMusic resets it.
            if (_bkAudioSource.isPlaying)
                _bkAudioSource.Pause();
        }
    }
    /// <summary>
    /// Returns null while effects are switched off, so callers must check the result. value is the
    /// starting volume, from 0 to 1.
    /// </summary>
    public AudioSource PlaySound(string name, bool isLoop = false, float value = 1)
    {

        if (isonSound == false)
        {
            return null;
        }

        if (_soundObj == null)
        {
            _soundObj = new GameObject();
            _soundObj.name = "SOUND_MUSIC";
            GameObject.DontDestroyOnLoad(_soundObj);
        }
        //动态创建AudioSource组件，播放音效
        AudioSource source = _soundObj.AddComponent<AudioSource>();

        // A missing clip loads as null; the source then never plays and is destroyed on the next
        // frame.
        source.clip = Resources.Load(SOUND_PATH + name) as AudioClip;

        source.loop = isLoop;

        source.volume = value;

        source.Play();

        _soundList.Add(source);

        return source;
    }
    /// <summary>
    /// A source not in the list, such as one CheckSoundOver has already destroyed, is ignored.
    /// </summary>
    public void StopSound(AudioSource audio )
    {
        if (!_soundList.Contains(audio))
        {
            return;
        }
        if (audio.isPlaying)
        {
            audio.Stop();
        }
        _soundList.Remove(audio);
        GameObject.Destroy(audio);
    }
    /// <summary>
    /// Changes only the gate and the listed sources; the stored switch is written by the
    /// SOUND_Music_IsOpen setter.
    /// </summary>
    public void OpenAllSound()
    {
        isonSound = true;
        ChangeSoundValue(1);
    }
    public void StopAllSound()
    {

        isonSound = false;
        ChangeSoundValue(0);
    }
    public void ClearAllSound()
    {
        while (_soundList.Count > 0)
        {
            GameObject.Destroy(_soundList[0]);
            _soundList.RemoveAt(0);
        }
    }
    public void PlayVibrate()
    {
        if (Vibrate)
        {
            Handheld.Vibrate();
        }
    }
    public void InitMusic()
    {
        // The track starts first so the background source exists when the Bk_Music_IsOpen setter
        // below applies the stored volume. Otherwise ChangeBkMusicValue would return early, and a
        // stored off would not mute the track.
        MonoSingleton<MusicMgr>.Instance.PlayBkMusic("BKMusic");

        // Each setter gets the value already stored, which rewrites it and applies it to the live
        // sources.
        Vibrate = PlayerPrefs.GetInt(Vibrate_set) == 1 ? true : false;
        SOUND_Music_IsOpen = PlayerPrefs.GetInt(SOUND_Set) == 1 ? true : false;
        Bk_Music_IsOpen = PlayerPrefs.GetInt(BK_Set) == 1 ? true : false;
    }
    public void NewGameMusicInit()
    {
        PlayerPrefs.SetInt(BK_Set, 1);
        Bk_Music_IsOpen = true;

        PlayerPrefs.SetInt(SOUND_Set, 1);
        SOUND_Music_IsOpen = true;

        PlayerPrefs.SetInt(Vibrate_set, 1);
        Vibrate = true;
    }

}
