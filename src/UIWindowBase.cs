using System;

/// <summary>
/// The game's part of the window base: tips, rewarded video and the native ad hook.
/// </summary>
public partial class UIWindowBase
{
    private bool isNativeAdListened;

    public void TipsShow(string text)
    {
        UIManager.Tips(text);
    }

    public void PlayAvdio(Action trueAct, Action falseAct = null)
    {
        MonoSingleton<ADEventControl>.Instance.PlayAvdeo(trueAct, falseAct);
    }

    /// <summary>
    /// DKAdsShow runs whenever a native ad arrives; the listener is added once per window.
    /// </summary>
    public void InitReceiveAD(float width)
    {
        if (!isNativeAdListened)
        {
            DKListener.NativeReceivedEvent += DKAdsShow;
            isNativeAdListened = true;
        }
        DKNativeAds.Load(width);
    }

    protected virtual void DKAdsShow()
    {
    }
}

public static partial class UIManager
{
    public static void Tips(string text)
    {
        OpenUIWindow<TipsWindow>().TipsTxt(text);
    }
}
