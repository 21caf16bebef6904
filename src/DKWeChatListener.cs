/*
 * Static events that carry WeChat login and share results to game code; DKUnityWeChatFunction and
 * the editor stub in DKWeChatUtils raise them through the two On* methods, which do nothing when
 * no handler is attached.
 */
using UnityEngine;

/// <summary>
/// 微信事件监听
/// </summary>
public class DKWeChatListener
{
    /// <summary>
    /// 微信登录回调
    /// </summary>
    /// <param name="result"></param>
    public delegate void WeChatLoginHandler(bool isOK, string result);
    public static event WeChatLoginHandler WeChatLoginEvent = null;

    public static void OnWeChatLogin(bool isOK, string result)
    {
        if (WeChatLoginEvent != null)
        {
            WeChatLoginEvent(isOK, result);
        }
    }

    /// <summary>
    /// 微信分享回调
    /// </summary>
    public delegate void WeChatSharedHandler();
    public static event WeChatSharedHandler WeChatSharedEvent = null;

    public static void OnWeChatShared()
    {
        if (WeChatSharedEvent != null)
        {
            WeChatSharedEvent();
        }
    }
}
