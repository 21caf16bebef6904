/*
 * Collects the callbacks that native code or the editor stubs deliver to the game: banner and
 * native ad loads, banner close, share, video ready and completed, and purchases. Each pairs a
 * delegate type and a static event with an On* method that raises it. Because the events are
 * static, handlers stay attached for the life of the app until removed with -=. An On* call with
 * no handlers does nothing.
 */
using UnityEngine;

/// <summary>
/// 原生事件监听
/// </summary>
public class DKListener
{
    /// <summary>
    /// 横幅广告加载成功事件回调
    /// </summary>
    public delegate void BannerReceivedHandler();
    public static event BannerReceivedHandler BannerReceivedEvent = null;

    public static void OnBannerReceivedAd()
    {
        // With no subscribers the event field is null, and this check turns the call into a no-op;
        // the same pattern guards every On* method here.
        if (BannerReceivedEvent != null)
        {
            BannerReceivedEvent();
        }
    }

    /// <summary>
    /// 横幅广告关闭事件回调
    /// </summary>
    public delegate void BannerCloseButtonClickHandler();
    public static event BannerCloseButtonClickHandler BannerCloseButtonClickEvent = null;

    public static void OnBannerCloseButtonClick()
    {
        if (BannerCloseButtonClickEvent != null)
        {
            BannerCloseButtonClickEvent();
        }
    }

    /// <summary>
    /// 原生广告加载成功事件回调
    /// </summary>
    public delegate void NativeReceivedHandler();
    public static event NativeReceivedHandler NativeReceivedEvent = null;

    public static void OnNativeReceivedAd()
    {
        if (NativeReceivedEvent != null)
        {
            NativeReceivedEvent();
        }
    }

    /// <summary>
    /// 分享成功的回调
    /// </summary>
    public delegate void SharedHandler();
    public static event SharedHandler SharedEvent = null;

    public static void OnShared()
    {
        if (SharedEvent != null)
        {
            SharedEvent();
        }
    }

    /// <summary>
    /// 视频广告准备完毕事件回调
    /// </summary>
    public delegate void VideoAdsReadyHandler();
    public static event VideoAdsReadyHandler VideoAdsReadyEvent = null;
    public static void OnVideoAdsReady()
    {
        if (VideoAdsReadyEvent != null)
        {
            VideoAdsReadyEvent();
        }
    }

    /// <summary>
    /// 视频广告播放完毕事件回调
    /// </summary>
    /// <param name="code">信息码</param>
    public delegate void VideoAdsCompletedHandler(int code);
    public static event VideoAdsCompletedHandler VideoAdsCompletedEvent = null;
    /// <summary>
    /// code is forwarded unchanged; the editor stub in DKVideoAds.Show sends 0.
    /// </summary>
    public static void OnVideoAdsCompleted(int code)
    {
        if (VideoAdsCompletedEvent != null)
        {
            VideoAdsCompletedEvent(code);
        }
    }

    /// <summary>
    /// 内购回调事件
    /// </summary>
    /// <param name="typeIdx"></param>
    /// <param name="utcTime"></param>
    public delegate void IAPHandler(int typeIdx, long utcTime);
    public static event IAPHandler IAPEvent = null;
    
    /// <summary>
    /// When sent from the editor stub in IAPUtils, utcTime is whole seconds since the Unix epoch.
    /// </summary>
    public static void OnPurchased(int typeIdx, long utcTime)
    {
        if (IAPEvent != null)
        {
            IAPEvent(typeIdx, utcTime);
        }
    }
}
