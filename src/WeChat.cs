/*
 * Handles WeChat login, sharing and invite QR codes. DKWeChatUtils starts login and share on the
 * native side per platform. DKUnityWeChatFunction exposes public methods on a MonoBehaviour that
 * take the login code, post it to the game server and report the outcome through DKWeChatListener.
 * GetQRCodeImagePath renders an invite link with ZXing and saves it as an image file.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;

public class DKUnityWeChatFunction : MonoBehaviour
{
    // 异步发送微信登录后的POST请求
    IEnumerator WebRequest(string action, WWWForm formData)
    {
        // The URL comes from GetServerURL, so every server action shares one address pattern.
        UnityWebRequest webRequest = UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        // Transport and HTTP status errors end as a failed login with a message; only a received
        // body is inspected further.
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            DKWeChatListener.OnWeChatLogin(false, "网络请求出现错误！");
        }
        else
        {
            string resultMSG = webRequest.downloadHandler.text;
            if (!string.IsNullOrEmpty(resultMSG))
            {
                // Three keywords map to failure messages; any other non-empty body must be a plain
                // number.
                if (resultMSG == "illegal")
                {
                    DKWeChatListener.OnWeChatLogin(false, "非法请求！");
                }
                else if (resultMSG == "dberror")
                {
                    DKWeChatListener.OnWeChatLogin(false, "数据错误！");
                }
                else if (resultMSG == "code2sessionfail")
                {
                    DKWeChatListener.OnWeChatLogin(false, "无效授权！");
                }
                else
                {
                    long tmpUserID = 0;
                    long.TryParse(resultMSG, out tmpUserID);
                    // The round trip accepts only text that parses and prints back identically:
                    // "123" passes and becomes the result, while "0123", "+5" or "abc" fail ("abc"
                    // does not parse and leaves 0).
                    if (tmpUserID.ToString() == resultMSG)
                    {
                        DKWeChatListener.OnWeChatLogin(true, resultMSG);
                    }
                    else
                    {
                        DKWeChatListener.OnWeChatLogin(false, "未知数据！");
                    }
                }
            }
            else
            {
                DKWeChatListener.OnWeChatLogin(false, "无效响应！");
            }
        }
        // Disposed only after the body has been read and the outcome reported.
        webRequest.Dispose();
    }

    /// <summary>
    /// 微信登录回调
    /// </summary>
    /// <param name="code"></param>
    public void OnWeChatLogin(string code)
    {
        WWWForm f = new WWWForm();
        f.AddField("code", code);
        // Platform code sent to the server: 1 for iOS, 2 for everything else, including the
        // editor.
        f.AddField("platform", Application.platform == RuntimePlatform.IPhonePlayer ? "1" : "2");
        // The request runs as a coroutine on this component, so it stops if the GameObject is
        // deactivated or destroyed before the response arrives.
        StartCoroutine(WebRequest("wechatlogin", f));
    }

    public void OnWeChatShared()
    {
        DKWeChatListener.OnWeChatShared();
    }
}

/// <summary>
/// U3D与原生之间的互调类（微信相关）
/// </summary>
public class DKWeChatUtils
{
#pragma warning disable
    [DllImport("__Internal")]
    private static extern bool _wechatAvailable();

    [DllImport("__Internal")]
    private static extern void _wechatLogin();

    [DllImport("__Internal")]
    private static extern void _wechatShare(float posX, float posY, string imagePath, bool toFriend);
#pragma warning restore
    /// <summary>
    /// 是否可以使用微信功能
    /// </summary>
    /// <returns></returns>
    public static bool Available()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _wechatAvailable();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic<bool>("wechatAvailable");
        }
        else
        {
            Debug.Log("你触发了微信是否可用的判断！");
        }
        // Off device WeChat counts as available once the log line is written.
        return true;
    }

    /// <summary>
    /// 微信登录
    /// </summary>
    public static void Login()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _wechatLogin();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("wechatLogin");
        }
        else
        {
            Debug.Log("你触发了微信登录，测试将会直接调用返回成功事件！");
            // Editor login skips the server exchange and reports success with a fixed text as the
            // result.
            DKWeChatListener.OnWeChatLogin(true, "这里替换成你的测试code");
        }
    }

    /// <summary>
    /// 分享图片到微信好友/微信朋友圈
    /// </summary>
    /// <param name="posX">分享把手长度系数0-1</param>
    /// <param name="posY">分享把手高度系数0-1</param>
    /// <param name="imagePath">图片路径</param>
    /// <param name="toFriend">分享到好友吗？是-true；否-false（分享到朋友圈）</param>
    public static void Share(float posX, float posY, string imagePath, bool toFriend)
    {
        // 图片分享
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _wechatShare(posX, posY, imagePath, toFriend);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Android receives only the image path and the target flag; posX and posY are used on
            // iOS and in the editor log.
            new AndroidJavaClass("org.cocos2dx.cpp.DKUtils").CallStatic("wechatShare", imagePath, toFriend);
        }
        else
        {
            // The factors are logged as percentages: 0.25 appears as 25.
            Debug.LogFormat("你点击屏幕‘{0}%’,‘{1}’%处，触发了分享：{2}", posX * 100, posY * 100, imagePath);
        }
    }

    /// <summary>
    /// 获取远程请求的url地址
    /// </summary>
    /// <param name="action">接口名称</param>
    /// <returns></returns>
    public static string GetServerURL(string action)
    {
        // action becomes the last path segment before the .do suffix, for example wechatlogin from
        // OnWeChatLogin.
        return string.Format("https://game-server.example/zhaocha/{0}.do", action);
    }

    /// <summary>
    /// 获取二维码路径
    /// </summary>
    /// <param name="code">二维码被扫描后本人的推广码</param>
    /// <returns>二维码图片路径</returns>
    public static string GetQRCodeImagePath(string code, int size)
    {
        // Returns the saved file path, or an empty string if building, encoding or writing throws.
        string imagePath = string.Empty;
        try
        {
            string content = "https://game-server.example/zhaocha/invite.do?c=" + code;
            // Every call writes the same file, so a new code replaces the previous image.
            imagePath = Application.persistentDataPath + "/QRCode.png";
            Texture2D texture = GenerateQRCodeImage(content, size);
            byte[] bytes = texture.EncodeToJPG();
            // The texture is destroyed as soon as its bytes are encoded, so it does not remain
            // allocated after the call.
            Object.Destroy(texture);
            File.WriteAllBytes(imagePath, bytes);
        }
        catch
        {
            imagePath = string.Empty;
        }
        return imagePath;
    }

    private static Texture2D GenerateQRCodeImage(string msg, int size)
    {
        var barcodeWriter = new ZXing.BarcodeWriter();
        // size is used as both width and height, so the code is always square. Margin 1 keeps a
        // thin quiet zone.
        var options = new ZXing.Common.EncodingOptions() { Width = size, Height = size, Margin = 1 };
        // The UTF-8 hint lets content with non-ASCII characters be encoded.
        options.Hints.Add(ZXing.EncodeHintType.CHARACTER_SET, "UTF-8");
        barcodeWriter.Format = ZXing.BarcodeFormat.QR_CODE;
        barcodeWriter.Options = options;
        // The Color32 array is assumed to hold exactly size*size pixels to match the texture size.
        var pixels = barcodeWriter.Write(msg);
        var texture = new Texture2D(size, size);
        texture.SetPixels32(pixels);
        // Apply commits the pixels set above to the texture before it is returned.
        texture.Apply();
        return texture;
    }
}
