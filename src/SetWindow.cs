/*
 * Settings popup. Localized on/off labels are read once at init. Each open copies the MusicMgr
 * singleton's sound, background-music and vibration flags into three toggles, and sets the account
 * button's sprite and caption through PlayStutes for the online or offline state. Toggle changes
 * write back to MusicMgr and relabel; the account button either opens a logout window or starts
 * login.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetWindow : UIWindowBase
{
    /// <summary>
    /// Each pair holds the label for the toggle switched on (State1) and off (State2).
    /// </summary>
    private string SoundStrState1;
    private string SoundStrState2;
    private string BKStrState1;
    private string BKStrState2;
    private string ShakeStrState1;
    private string ShakeStrState2;

    public override void OnInit()
    {
        SoundStrState1 = LanguageManager.GetContentByKey("Chinese/OpenSound");
        SoundStrState2 = LanguageManager.GetContentByKey("Chinese/CloseSound");
        BKStrState1 = LanguageManager.GetContentByKey("Chinese/OpenBKMusic");
        BKStrState2 = LanguageManager.GetContentByKey("Chinese/CloseBKMusic");
        ShakeStrState1 = LanguageManager.GetContentByKey("Chinese/OpenVibrate");
        ShakeStrState2 = LanguageManager.GetContentByKey("Chinese/CloseVibrate");

        GetButton("CloseBtn").onClick.AddListener(CloseThisWindow);
        GetButton("PlayReadBtn").onClick.AddListener(OnClickPlayRead);
        GetButton("OutOnlieBtn").onClick.AddListener(OnClickOut);

        GetToggle("SoundTgl").onValueChanged.AddListener(SetSound);
        GetToggle("BkTgl").onValueChanged.AddListener(SetBK);
        GetToggle("ShakeTgl").onValueChanged.AddListener(SetShake);
    }

    public override void OnOpen()
    {
        // Assigning isOn fires onValueChanged when the value differs from the toggle's current
        // one, which reruns the setters below with the values MusicMgr already holds.
        GetToggle("SoundTgl").isOn = MonoSingleton<MusicMgr>.Instance.SOUND_Music_IsOpen;
        GetToggle("ShakeTgl").isOn = MonoSingleton<MusicMgr>.Instance.Vibrate;
        GetToggle("BkTgl").isOn = MonoSingleton<MusicMgr>.Instance.Bk_Music_IsOpen;


        // PlayStutes runs only the callback matching the current state; these captions are literal
        // strings, not read through LanguageManager.
        PlayStutes.OnlinePlay(() =>
        {
            GetImage("OutOnlieBtn").sprite = ResourceManager.Load<Sprite>("btn-l-r");
            GetText("ButtonTxt").text = "退出登录";
        });
        PlayStutes.OffLine(() =>
        {
            GetImage("OutOnlieBtn").sprite = ResourceManager.Load<Sprite>("btn-l-g");
            GetText("ButtonTxt").text = "登录微信";
        }); 
        // Labels are redrawn so they match the toggle values just assigned.
        OnRefresh();
    }

    public override void OnRefresh()
    {
        // Labels read the toggles' state, not MusicMgr directly.
        GetText("SoundTglLabel").text = GetToggle("SoundTgl").isOn ? SoundStrState1 : SoundStrState2;
        GetText("BKTglLabel").text = GetToggle("BkTgl").isOn ? BKStrState1 : BKStrState2;
        GetText("ShakeLabel").text = GetToggle("ShakeTgl").isOn ? ShakeStrState1 : ShakeStrState2;
    }


    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.6f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }


    private void SetSound(bool ison)
    {
        // By the time onValueChanged runs, the toggle already holds the new value, so refreshing
        // before the assignment still shows the right label.
        OnRefresh();
        MonoSingleton<MusicMgr>.Instance.SOUND_Music_IsOpen = ison;
    }

    private void SetBK(bool ison)
    {
        OnRefresh();
        MonoSingleton<MusicMgr>.Instance.Bk_Music_IsOpen = ison;
    }

    private void SetShake(bool ison)
    {
        OnRefresh();
        MonoSingleton<MusicMgr>.Instance.Vibrate = ison;
    }

    private void OnClickPlayRead()
    {
        UIManager.OpenUIWindow<ReadMeWindow>();
    }

    private void OnClickOut()
    {
        // The window closes first; then an online player gets the logout confirmation, while an
        // offline one starts login through PlayerStatusChange.
        CloseThisWindow();
        PlayStutes.OnlinePlay(() =>
        {
            UIManager.OpenUIWindow<OutOnlineWindow>();
        });
        PlayStutes.OffLine(() =>
        {
            MonoSingleton<PlayerStatusChange>.Instance.InOnline();
        });
       
    }
}
