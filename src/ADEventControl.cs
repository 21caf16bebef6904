/*
 * Runs rewarded video ads with background music and vibration muted, controls the visibility of
 * native ads, and loads banner ads. PlayAvdeo saves the MusicMgr music and vibration settings,
 * mutes them, and subscribes VideoAdsCompleted. Every path out restores the settings and
 * unsubscribes: the not-ready branch of PlayAvdeo, and both branches of VideoAdsCompleted. The
 * native-ad methods are static and share two flags: isCanShow records whether an ad was shown and
 * not removed, and IsShowNativeAds records whether it is currently visible.
 */
using System;

using UnityEngine;

public class ADEventControl : MonoSingleton<ADEventControl>
{
    protected DKListener.VideoAdsCompletedHandler handler;
    protected Action adAction;
    bool _ADVibration;
    bool _ADMusicState;
    public virtual void PlayAvdeo(Action trueAct, Action falseAct = null)
    {
        // The reward is kept in a field because it only runs later, from VideoAdsCompleted, after
        // the ad reports code 0.
        adAction = trueAct;
        handler = VideoAdsCompleted;
        DKListener.VideoAdsCompletedEvent += handler;
        // The snapshot is overwritten on each call, so the restore uses whatever state was current
        // at the most recent PlayAvdeo.
        OffMusicAndVibration();
        if (DKVideoAds.IsReady())
        {
            DKVideoAds.Show();
        }
        else//重新加载
        {
            DKVideoAds.Load();
            UIManager.Tips(LanguageManager.GetContentByKey("Chinese/NoVideo"));
            falseAct?.Invoke();
            // The handler is removed again here because no completion callback is expected when no
            // ad was shown.
            DKListener.VideoAdsCompletedEvent -= handler;
            OpenMusicAndVibration();
        }
    }
    private void VideoAdsCompleted(int code)//成功回调监听
    {
        if (code == 0)
        {
            // Unsubscribing and restoring the settings happen before adAction runs. A PlayAvdeo
            // started from inside adAction therefore keeps its own subscription and snapshot.
            DKListener.VideoAdsCompletedEvent -= handler;
            OpenMusicAndVibration();
            adAction();
        }
        else
        {
            // Any non-zero code, including the 4 that DKUnityToIOSFunction substitutes for an
            // unparsable result, shows a tip and skips the reward; falseAct is not invoked on this
            // path.
            UIManager.Tips(LanguageManager.GetContentByKey("Chinese/GVUPAD"));
            DKListener.VideoAdsCompletedEvent -= handler;
            OpenMusicAndVibration();
        }
    }
    private void OffMusicAndVibration()
    {
        _ADVibration = MonoSingleton<MusicMgr>.Instance.Vibrate;
        _ADMusicState = MonoSingleton<MusicMgr>.Instance.Bk_Music_IsOpen;
        MonoSingleton<MusicMgr>.Instance.Vibrate = false;
        MonoSingleton<MusicMgr>.Instance.Bk_Music_IsOpen = false;
    }
    private void OpenMusicAndVibration()
    {
        MonoSingleton<MusicMgr>.Instance.Vibrate = _ADVibration;
        MonoSingleton<MusicMgr>.Instance.Bk_Music_IsOpen = _ADMusicState;
    }

    public static bool isShowNativeAds;
    /// <summary>
    /// Each assignment also logs the new value.
    /// </summary>
    public static bool IsShowNativeAds { get => isShowNativeAds; set { isShowNativeAds = value; Debug.Log("*****原生" + isShowNativeAds); } }

    public static bool isCanShow;
    /// <summary>
    /// 展示原生广告 
    /// </summary>
    /// <param name="centerX">位置x</param>
    /// <param name="centerY">y</param>
    public static void ShowNativeAds(float centerX, float centerY)
    {
        DKNativeAds.Show(centerX, centerY);
        IsShowNativeAds = true;
        isCanShow = true;
        // A popup that is already open hides the new ad immediately, so it never shows above the
        // popup.
        if (UIManager.UIStackManager.m_popupStack.Count > 0)
        {
            HideNativeAds(true);
        }
    }
    public static void HideNativeAds(bool ishide)
    {
        // The ad is only shown when the caller asks to unhide, the ad is ready, and it has not
        // been removed since the last ShowNativeAds. In every other case it is hidden.
        if (!ishide && DKNativeAds.IsReady() && isCanShow)
        {
            DKNativeAds.Hide(false);
            IsShowNativeAds = true;
        }
        else
        {
            DKNativeAds.Hide(true);
            IsShowNativeAds = false;
        }
    }
    public static void RemoveNativeAds()
    {
        DKNativeAds.Remove();
        isCanShow = false;
        IsShowNativeAds = false;
    }

    private DKListener.BannerReceivedHandler listener;
    public void PlayAD()
    {
        //游戏前的广告刷新
        DKListener.BannerReceivedEvent -= listener;
        listener = ShowBannerAD;
        DKListener.BannerReceivedEvent += listener;
        DKAdUtils.BannerLoad(true, 0f);
    }
    void ShowBannerAD()
    {
        GlobalEvent.DispatchEvent("BannerHeight", DKAdUtils.GetBannerHeight());
    }
}
