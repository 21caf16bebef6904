/*
 * Bridges the game's ad calls to native code in three static classes: banners and interstitials,
 * rewarded video, and native ads. Each public method branches on Application.platform. On iOS it
 * calls an extern function linked into the app through the "__Internal" DllImport. On Android it
 * calls a static method of the Java DKUtils class. Anywhere else it writes a log line. Load
 * results come back through DKListener events. Off device some methods raise those events at once
 * and getters return fixed sizes, so game flow can run in the editor.
 */
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// U3D与原生之间的互调类（广告相关）
/// </summary>
public class DKAdUtils
{
#pragma warning disable
    /// <summary>
    /// Each extern must match an exported C function of the same name in the iOS build; in this
    /// class every one of them is called only inside an IPhonePlayer branch.
    /// </summary>
    [DllImport("__Internal")]
    private static extern bool _enable();
    [DllImport("__Internal")]
    private static extern void _bannerLoad(bool anchorAtBottom, float posY);
    [DllImport("__Internal")]
    private static extern void _bannerOffsetX(float offsetX);
    [DllImport("__Internal")]
    private static extern void _bannerRemove();
    [DllImport("__Internal")]
    private static extern void _bannerHide();
    [DllImport("__Internal")]
    private static extern void _bannerShow();
    [DllImport("__Internal")]
    private static extern float _getBannerWidth();
    [DllImport("__Internal")]
    private static extern float _getBannerHeight();
    [DllImport("__Internal")]
    private static extern void _interstitialLoad();
    [DllImport("__Internal")]
    private static extern void _interstitialShow();
#pragma warning restore
    /// <summary>
    /// 是否启用广告
    /// </summary>
    /// <returns></returns>
    public static bool Enable()
    {
        // Only iOS asks the native side; Android and every other platform report ads as enabled.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _enable();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return true;
        }
        return true;
    }

    /// <summary>
    /// 加载横幅广告
    /// </summary>
    /// <param name="anchorAtBottom">锚点是否在底部</param>
    /// <param name="posY">距离</param>
    public static void BannerLoad(bool anchorAtBottom, float posY)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _bannerLoad(anchorAtBottom, posY);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // The Java method receives the same two arguments, and a new AndroidJavaClass handle
            // is created for this call.
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic(
                "bannerLoad", anchorAtBottom, posY
            );
        }
        else
        {
            Debug.LogFormat("加载横幅广告：{0}，距离：{1}px", anchorAtBottom ? "底部" : "顶部", posY);
            // Off device the load is reported as successful synchronously inside this call, so
            // BannerReceivedEvent handlers must be subscribed before BannerLoad is called or they
            // will not see it.
            DKListener.OnBannerReceivedAd();
        }
    }

    /// <summary>
    /// 设置横幅广告X轴偏移
    /// </summary>
    /// <param name="offsetX"></param>
    public static void BannerOffsetX(float offsetX)
    {
        // Only iOS applies the offset; the Android branch does nothing and other platforms just
        // log the value.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _bannerOffsetX(offsetX);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
        }
        else
        {
            Debug.LogFormat("设置横幅广告X轴偏移：{0}px", offsetX);
        }
    }

    /// <summary>
    /// 移除横幅广告
    /// </summary>
    public static void BannerRemove()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _bannerRemove();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("bannerRemove");
        }
        else
        {
            Debug.Log("移除横幅广告");
        }
    }

    /// <summary>
    /// 隐藏横幅广告
    /// </summary>
    public static void BannerHide()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _bannerHide();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("bannerHide");
        }
        else
        {
            Debug.Log("隐藏横幅广告");
        }
    }

    /// <summary>
    /// 显示横幅广告
    /// </summary>
    public static void BannerShow()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _bannerShow();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("bannerShow");
        }
        else
        {
            Debug.Log("显示横幅广告");
        }
    }

    /// <summary>
    /// 获取横幅广告宽
    /// </summary>
    /// <returns></returns>
    public static float GetBannerWidth()
    {
        // Both devices report the real size from native code, in whatever units that side uses.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _getBannerWidth();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic<float>("getBannerWidth");
        }
        // Fixed width used off device, so layout code still gets a non-zero size in the editor.
        return 750.0f;
    }

    /// <summary>
    /// 获取横幅广告高
    /// </summary>
    /// <returns></returns>
    public static float GetBannerHeight()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _getBannerHeight();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic<float>("getBannerHeight");
        }
        // Off device the height is the fixed product 12 × 20 = 240.
        return 12.0f * 20.0f;
    }

    /// <summary>
    /// 加载插屏
    /// </summary>
    public static void InterstitialLoad()
    {
        // Interstitials have no simulated callback off device, for loading or for showing; only a
        // log line is written.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _interstitialLoad();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("interstitialLoad");
        }
        else
        {
            Debug.Log("加载插屏广告");
        }
    }

    /// <summary>
    /// 显示插屏
    /// </summary>
    public static void InterstitialShow()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _interstitialShow();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("interstitialShow");
        }
        else
        {
            Debug.Log("显示插屏");
        }
    }
}

/// <summary>
/// U3D与原生之间的互调类（视频相关）
/// </summary>
public class DKVideoAds
{
#pragma warning disable
    /// <summary>
    /// These are separate native symbols from the ad externs above; on Android the matching Java
    /// methods are videoLoad, videoIsReady and videoShow.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _load();
    [DllImport("__Internal")]
    private static extern bool _isReady();
    [DllImport("__Internal")]
    private static extern void _show();
#pragma warning restore
    public static void Load()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _load();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("videoLoad");
        }
        else
        {
            Debug.Log("加载视频广告");
            Debug.LogWarning("开发中自动触发视频广告准备就绪（无延迟），实际在手机上会有等待！");
            // Readiness is announced immediately and synchronously, so a VideoAdsReadyEvent
            // handler runs before Load returns.
            DKListener.OnVideoAdsReady();
        }
    }

    public static bool IsReady()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _isReady();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic<bool>("videoIsReady");
        }
        // Off device a video always counts as ready, so UIControl.GoToPlayGame takes its
        // video-ready path in the editor.
        return true;
    }

    public static void Show()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _show();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("videoShow");
        }
        else
        {
            Debug.Log("显示视频广告");
            Debug.LogWarning("开发中自动触发视频广告播放回调（无延迟），实际在手机上会根据真正的播放情况触发！");
            // The simulated completion passes code 0 and fires inside Show, so
            // VideoAdsCompletedEvent handlers run before Show returns.
            DKListener.OnVideoAdsCompleted(0);
        }
    }
}

/// <summary>
/// U3D与原生之间的互调类（原生广告相关）
/// </summary>
public class DKNativeAds
{
#pragma warning disable
    [DllImport("__Internal")]
    private static extern void _nativeLoad(float widthLimit);
    [DllImport("__Internal")]
    private static extern void _nativeRemove();
    [DllImport("__Internal")]
    private static extern void _nativeShow(float centerX, float centerY);
    [DllImport("__Internal")]
    private static extern void _nativeHide(bool isHide);
    [DllImport("__Internal")]
    private static extern bool _nativeIsReady();
    [DllImport("__Internal")]
    private static extern bool _nativeIsHidden();
    [DllImport("__Internal")]
    private static extern float _nativeGetWidth();
    [DllImport("__Internal")]
    private static extern float _nativeGetHeight();
#pragma warning restore
    /// <summary>
    /// 加载原生广告（无宽度限制）
    /// </summary>
    public static void Load()
    {
        // Delegates to the other overload with a width limit of 0.
        Load(0);
    }
    /// <summary>
    /// 加载原生广告
    /// </summary>
    /// <param name="widthLimit">宽度限制，高度自动</param>
    public static void Load(float widthLimit)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _nativeLoad(widthLimit);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // The Android call passes no arguments, so widthLimit only reaches iOS and the editor
            // log.
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("nativeLoad");
        }
        else
        {
            Debug.LogFormat("加载原生广告，宽：{0}px", widthLimit);
            // Off device the native ad is reported as received immediately, before Load returns.
            DKListener.OnNativeReceivedAd();
        }
    }
    public static void Remove()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _nativeRemove();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("nativeRemove");
        }
        else
        {
            Debug.Log("移除原生广告");
        }
    }
    /// <summary>
    /// centerX and centerY are passed unchanged to both native sides; off device nothing is
    /// positioned.
    /// </summary>
    public static void Show(float centerX, float centerY)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _nativeShow(centerX, centerY);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic(
                "nativeShow", centerX, centerY);
        }
        else
        {
            Debug.Log("显示原生广告");
        }
    }
    /// <summary>
    /// isHide true hides the ad and false shows it again; the editor log picks its verb from the
    /// same flag.
    /// </summary>
    public static void Hide(bool isHide)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _nativeHide(isHide);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic(
                "nativeHide", isHide);
        }
        else
        {
            string fun = "显示";
            if (isHide)
                fun = "隐藏";
            Debug.Log(fun + "原生广告");
        }
    }
    public static bool IsReady()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _nativeIsReady();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic<bool>(
                "nativeIsReady");
        }
        // Off device the native ad always counts as ready.
        return true;
    }
    public static bool IsHidden()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _nativeIsHidden();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic<bool>(
                "nativeIsHidden");
        }
        // Off device the native ad always counts as visible.
        return false;
    }
    public static float getWidth()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _nativeGetWidth();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic<float>(
                "getNativeWidth");
        }
        // Fixed editor width of 750, paired with the fixed height below.
        return 750.0f;
    }
    public static float getHeight()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _nativeGetHeight();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic<float>(
                "getNativeHeight");
        }
        // Fixed editor height of 1228.
        return 1228.0f;
    }
}
