/*
 * Receives native ad, share, and purchase callbacks on a MonoBehaviour and forwards each to the
 * matching static DKListener method. The string payloads are ignored except for the video result
 * and the purchase, which are parsed into numbers first.
 */
using System;
using UnityEngine;

//广告回调类
public class DKUnityToIOSFunction : MonoBehaviour
{
    /// <summary>
    /// 横幅广告准备就绪回调方法
    /// </summary>
    public void OnBannerReceivedAd()
    {
        DKListener.OnBannerReceivedAd();
    }

    /// <summary>
    /// 横幅广告关闭方法
    /// </summary>
    public void OnBannerCloseButtonClick()
    {
        DKListener.OnBannerCloseButtonClick();
    }

    /// <summary>
    /// 原生广告准备就绪回调方法
    /// </summary>
    public void OnNativeReceivedAd()
    {
        DKListener.OnNativeReceivedAd();
    }

    /// <summary>
    /// 分享完成回调方法
    /// </summary>
    /// <param name="str"></param>
    public void OnShare(string str)
    {
        DKListener.OnShared();
    }

    /// <summary>
    /// 视频广告准备就绪回调方法
    /// </summary>
    /// <param name="str"></param>
    public void OnVideoAdsReady(string str)
    {
        DKListener.OnVideoAdsReady();
    }

    /// <summary>
    /// 视频广告观看完毕回调方法
    /// </summary>
    /// <param name="str"></param>
    public void OnVideoAdsCompleted(string str)
    {
        int code;
        // An unparsable result becomes code 4, which ADEventControl treats as a failed view
        // because it is not 0.
        if (!int.TryParse(str, out code)) code = 4;
        DKListener.OnVideoAdsCompleted(code);
    }

    /// <summary>
    /// 内购回调接口
    /// </summary>
    /// <param name="str"></param>
    public void OnPurchased(string str)
    {
        int payway = int.MaxValue;
        long orderId = 0;
        string[] ss = str.Split(',');
        // Input "2,987" gives payway 2 and orderId 987. Any other shape, such as "5", parses the
        // whole string as payway and uses the current Unix seconds as orderId. A string that fails
        // to parse leaves payway at 0.
        if (ss.Length == 2)
        {
            int.TryParse(ss[0], out payway);
            long.TryParse(ss[1], out orderId);
        }
        else
        {
            int.TryParse(str, out payway);
            orderId = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
        }
        DKListener.OnPurchased(payway, orderId);
    }
}
