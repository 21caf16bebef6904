/*
 * Talks to a game server and to static JSON files for level data. Each request method builds a
 * WWWForm, usually carrying the login code, and starts a coroutine. The coroutine POSTs to
 * DKWeChatUtils.GetServerURL(action) and, depending on the reply, shows a tip, invokes a typed
 * callback, or does nothing. Replies first pass through NetSysInfoChange, so an {"error":"key"}
 * reply becomes a WarnTxt key and shows a localized tip instead of reaching the callback. A
 * network or HTTP failure shows a net-error tip and skips the callback. The plain classes below
 * are the LitJson shapes of those replies, and NetTool turns image URLs into sprites.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

public class NetSys : MonoSingleton<NetSys>
{
    /// <summary>
    /// Login credential sent with most requests; ClearNetInfo sets it to null, after which
    /// SavePlayerLevelData does nothing.
    /// </summary>
    public string code;
    public NetUserInfo userInfo;
    public string QRPath;
    public Texture2D texture2;
    public LoadCoinCashInfo coinCashInfo;

    public NetInviteelist invitedata;

    /// <summary>
    /// Maps server error keys to localized messages; the texts are fetched once, on first access,
    /// and then cached.
    /// </summary>
    Dictionary<string, string> warnTxt; 


    public Dictionary<string, string> WarnTxt
    {
        get
        {
            if (warnTxt == null)
            {
                warnTxt = new Dictionary<string, string>();
                warnTxt.Add("illegal", LanguageManager.GetContentByKey("Chinese/Illegal"));
                warnTxt.Add("dberror", LanguageManager.GetContentByKey("Chinese/Dberror"));
                warnTxt.Add("dataerror", LanguageManager.GetContentByKey("Chinese/InDataError"));
                warnTxt.Add("code2sessionfail", LanguageManager.GetContentByKey("Chinese/II"));
                warnTxt.Add("lack", LanguageManager.GetContentByKey("Chinese/Lack"));
            }
            return warnTxt;
        }
    }


    NetLevelSaveData netLevelSave;
    public List<UserData> list_userdata;
    /// <summary>
    /// Makes Share request the share image only once per run, because ClearNetInfo does not reset
    /// it.
    /// </summary>
    bool isHasShareImg;
    /// <summary>
    /// Set by CaptureScreen to the path of the saved screenshot.
    /// </summary>
    public string sspath;

    public void ClearNetInfo()
    {
        code = null;
        userInfo = null;
        QRPath = null;
        texture2 = null;
        coinCashInfo = null;
    }

    public void Start()
    {
        GameObject.DontDestroyOnLoad(gameObject);
    }
    #region 总网络接口

    /// <summary>
    /// Sends the current level as a JSON string field: level 12 becomes {"level":"12"}, posted as
    /// the data of setitem.
    /// </summary>
    public void SavePlayerLevelData()
    {
        if (code != null)
        {
            netLevelSave = new NetLevelSaveData(Data.Instance.GameLevel);
            string data = JsonMapper.ToJson(netLevelSave);
            SaveData(data);
        }
    }
    /// <summary>
    /// The reply string goes to falseEvent unless it is a warning key. On a network failure
    /// NetStatusCashWay also switches the player to offline.
    /// </summary>
    public void NetStatus(CallBackNetDel<string> falseEvent)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("version", DKCommonUtils.GetAppVersion());
        StartCoroutine( NetStatusCashWay("status", wWWForm, WarnTxt, falseEvent));
    }


    public void Login(CallBackNetDel<NetUserInfo> callBack)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("code", code);
        // The info request and the QR/share polling run side by side, and neither waits for the
        // other.
        StartCoroutine(NetCashWay<NetUserInfo>("info", wWWForm, WarnTxt, callBack));
        StartCoroutine(GetInfoPic());
    }

    public IEnumerator GetInfoPic()
    {
        do
        {
            // Polls once per second until a QR path comes back, then starts Share; it keeps
            // polling for as long as the path stays null.
            QRPath = DKWeChatUtils.GetQRCodeImagePath(code, 128);
            yield return new WaitForSeconds(1);
        } while (QRPath == null);
        StartCoroutine(Share());
    }

    public void SaveData(string datastr)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("code", code);
        wWWForm.AddField("data", datastr);
        // No callback and no success tip; only warnings or network failures surface.
        StartCoroutine(NetCashWay("setitem", wWWForm, WarnTxt));
    }

    public void ReadData(CallBackNetDel<string> callBack)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("code", code);
        // ImdRead is true, so the raw reply string reaches the callback without JSON parsing.
        StartCoroutine(NetCashWay<string>("getallitem", wWWForm, WarnTxt, callBack, true));
    }

    public void GetNewPic(int Progress, CallBackNetDel<Pic> callBack)
    {
        StartCoroutine(GetPicData(Progress, callBack));
    }


    /// <summary>
    /// Progress names the file: level 7 fetches "7.json" from the level data folder.
    /// </summary>
    IEnumerator GetPicData(int Progress, CallBackNetDel<Pic> callBack)
    {
        string url = "https://levels.example/data/"+ Progress + ".json";
        UnityWebRequest wr = UnityWebRequest.Get(url);
        yield return wr.SendWebRequest();
        // On an HTTP or network error the callback is never invoked.
        if (wr.isHttpError || wr.isNetworkError)
        {
            Debug.Log("DownLoadError" + ":" + wr.error);
        }
        else
        {
            PicNetData netData = JsonMapper.ToObject<PicNetData>(wr.downloadHandler.text);
            Pic pic = new Pic();
            pic.URL1 = netData.data.image_1;
            pic.URL2 = netData.data.image_2;
            pic.Points = new List<Point>();
            // Each inner points array must hold at least four ints, which become one Point; a
            // shorter array throws here.
            for (int j = 0; j < netData.data.points.Length; j++)
            {
                int[] numberlist = netData.data.points[j];
                pic.Points.Add(new Point(numberlist[0], numberlist[1], numberlist[2], numberlist[3]));
            }
            callBack.Invoke(pic);
        }
        wr.Dispose();
    }


    public void GetToTal(CallBackNetDel<ToTal> callBack)
    {
         StartCoroutine(GetPicData(callBack));
    }


    /// <summary>
    /// Same GET flow as the level fetch, but for the total-count file; the callback gets its levels
    /// field.
    /// </summary>
    IEnumerator GetPicData( CallBackNetDel<ToTal> callBack)
    {
        string url = "https://levels.example/data/total.json";
        UnityWebRequest wr = UnityWebRequest.Get(url);
        yield return wr.SendWebRequest();
        if (wr.isHttpError || wr.isNetworkError)
        {
            Debug.Log("DownLoadError" + ":" + wr.error);
        }
        else
        {
            ToTal tal = JsonMapper.ToObject<ToTal>(wr.downloadHandler.text);
            callBack.Invoke(tal);
        }
        wr.Dispose();
    }
    public void GetRedInfo()
    {
        // Raises the loading overlay; the reply is handled by UserDatas.
        GlobalEvent.DispatchEvent(EVT.OpenNetLoading);
        MonoSingleton<NetSys>.Instance.RedInfo(UserDatas);
    }
    /// <summary>
    /// The parameter shadows the invitedata field, which is not changed here. A null reply gives an
    /// empty list and the regular invite window.
    /// </summary>
    public void UserDatas( NetInviteelist invitedata)
    {
        if(invitedata == null)
        {
            list_userdata = new List<UserData>();
            GlobalEvent.DispatchEvent(EVT.CloseNetLoading);
            UIManager.OpenUIWindow<InviteRedWindow>();
            return;
        }

        // Claimed invitees come first with their reward amount, waiting ones follow with 0;
        // float.Parse throws if a reward string is not numeric; the server writes it with a point.
        list_userdata = new List<UserData>();
        for (int i = 0; i < invitedata.gotlist.Length; i++)
        {
            list_userdata.Add(new UserData(invitedata.gotlist[i].nickname, float.Parse(invitedata.gotlist[i].hongbao, CultureInfo.InvariantCulture), invitedata.gotlist[i].avatarurl, true));
        }
        for (int i = 0; i < invitedata.waitlist.Length; i++)
        {
            list_userdata.Add(new UserData(invitedata.waitlist[i].nickname, 0, invitedata.waitlist[i].avatarurl, false));
        }

        // Five or more claimed invitees open the end window with the list; fewer open the regular
        // window. Both gotlist and waitlist must be non-null arrays for the loops above.
        if(invitedata.gotlist.Length>= 5)
        {
            UIManager.OpenUIWindow<InviteRedEndWindow>().SetRefresh(list_userdata);
        }
        else
        {
            UIManager.OpenUIWindow<InviteRedWindow>();
        }
    }

    IEnumerator Share()
    {
        if (!isHasShareImg)
        {
            MonoSingleton<RedShare>.Instance.GetShare();
            isHasShareImg = true;
        }
        yield return null;
    }

    public void RedInfo(CallBackNetDel<NetInviteelist> callBack)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("code", code);
        StartCoroutine(NetCashWay<NetInviteelist>("inviteelist", wWWForm, WarnTxt, callBack));
    }

    /// <summary>
    /// zfb, name and phone are posted as-is; a reply that is not a warning key shows the success
    /// tip.
    /// </summary>
    public void RedCash(string zfb, string name, string phone)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("code", code);
        wWWForm.AddField("zfb", zfb);
        wWWForm.AddField("name", name);
        wWWForm.AddField("phone", phone);
        StartCoroutine(NetCashWay("hbcash", wWWForm, WarnTxt, true));
    }
    /// <summary>
    /// 0 未完成、1 待审核、2 不通过、3 已打款
    /// </summary>
    /// <see cref="status"/>
    /// <param name="callBack"></param>
    public void RedCashStatus(CallBackNetDel<string> callBack)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("code", code);
        // The status code arrives as the raw reply string, passed through unparsed.
        StartCoroutine(NetCashWay<string>("hbcashstatus", wWWForm, WarnTxt, callBack, true));
    }
    #endregion

    public void DmdCashInfo(CallBackNetDel<LoadCoinCashInfo> callBack)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("code", code);
        // The reply is parsed by LitJson into LoadCoinCashInfo.
        StartCoroutine(NetCashWay<LoadCoinCashInfo>("loadcoincashinfo", wWWForm, WarnTxt, callBack));
    }

    /// <summary>
    /// Uses the same flow as RedCash, with an extra rmb field.
    /// </summary>
    public void DmdCashCoin(string rmb, string zfb, string name, string phone)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("code", code);
        wWWForm.AddField("rmb", rmb);
        wWWForm.AddField("zfb", zfb);
        wWWForm.AddField("name", name);
        wWWForm.AddField("phone", phone);
        StartCoroutine(NetCashWay("cashcoin", wWWForm, WarnTxt, true));
    }

    public void DmdCashRecord(CallBackNetDel<LoadCashRecordList> callBack)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("code", code);
        StartCoroutine(NetCashWay<LoadCashRecordList>("loadcashrecord", wWWForm, WarnTxt, callBack));

    }


    #region 获取服务器说明

    public void GetTxtGetuserAgreement(CallBackNetDel<string> txt)
    {
        WWWForm wWWForm = new WWWForm();
        // No login code is sent; the text reaches the callback raw because ImdRead is true.
        StartCoroutine(NetCashWay<string>("getuseragreement", wWWForm, WarnTxt, txt,true));
    }

    public void GetTxtPrivacyPolicy(CallBackNetDel<string> txt)
    {
        WWWForm wWWForm = new WWWForm();
        StartCoroutine(NetCashWay<string>("getprivacypolicy", wWWForm, WarnTxt, txt, true));
    }
    #endregion

    #region 测试网路延迟

    public void NetworkPing(Action e)
    {
        WWWForm wWWForm = new WWWForm();
        // Uses the privacy-policy action only as a reachability probe; the reply text is ignored.
        StartCoroutine(NetworkPing("getprivacypolicy", wWWForm, e));
    }

    IEnumerator NetworkPing(string action, WWWForm formData,Action e)
    {
        UnityWebRequest webRequest = UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            Tips_Net(LanguageManager.GetContentByKey("Chinese/NetError"));
        }
        else
        {
            // e runs only when the request completes without an HTTP or network error.
            e.Invoke();
        }
        webRequest.Dispose();
    }
    #endregion



    void Tips_Net( string str )
    {
        UIManager.Tips(str);
    }

    public void OnClickCapture()
    {
        StartCoroutine(CaptureScreen());
    }

    public IEnumerator CaptureScreen()
    {
        // Renders RedShare's camera once into a 1080x1920 target, because ReadPixels copies from
        // the active RenderTexture, not from the screen.
        var camera = MonoSingleton<RedShare>.Instance._camera;
        RenderTexture rt = new RenderTexture(1080, 1920, 0);
        camera.targetTexture = rt;
        camera.Render();

        sspath = Application.persistentDataPath + "/" + "lastss.png";

        // The previous screenshot is deleted so the new one replaces it at the same fixed path.
        if (System.IO.File.Exists(sspath))
        {
            System.IO.File.Delete(sspath);
            Debug.Log("lastss.png" + " deleted first!");
        }

        Debug.Log(sspath);

        // Real-time wait, so a timeScale of 0 does not stall the capture.
        yield return new WaitForSecondsRealtime(0.1f);

        RenderTexture.active = rt;
        Texture2D texture1 = new Texture2D(1080, 1920, TextureFormat.RGB24, false);

        try
        {
            texture1.ReadPixels(new Rect(0, 0, 1080, 1920), 0, 0);
            texture1.Apply();
        }
        catch (System.Exception)
        {

        }

        // Detaching the target lets the camera draw to the screen again, and the RenderTexture is
        // then released.
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
        yield return 0;
        // Encoded as PNG and written to persistentDataPath/lastss.png; the texture is destroyed
        // after the write.
        byte[] data = texture1.EncodeToPNG();
        System.IO.File.WriteAllBytes(sspath, data);
        Destroy(texture1);

    }

    /// <summary>
    /// A JSON object reply containing "error" is treated as an {"error": ...} object and reduced to
    /// that field, e.g. {"error":"lack"} becomes "lack", which matches a WarnTxt key; an object
    /// without that field comes back as it is.
    /// </summary>
    public string NetSysInfoChange(string text)
    {
        if (text.Contains("error") && text.TrimStart().StartsWith("{"))
        {
            Error error = JsonMapper.ToObject<Error>(text);
            return error.error ?? text;
        }
        return text;
    }


    /// <summary>
    /// ImdRead picks how the reply reaches AcEvet: true converts the raw string with GetValue,
    /// false parses it as JSON into T through CashWay.
    /// </summary>
    IEnumerator NetCashWay<T>(string action, WWWForm formData, Dictionary<string, string> warn, CallBackNetDel<T> AcEvet, bool ImdRead = false)
    {
        UnityWebRequest webRequest = UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            webRequest.Dispose();
            Tips_Net(LanguageManager.GetContentByKey("Chinese/NetError"));
        }
        else
        {
            // Called twice: the first pass turns {"error":"lack"} into "lack", and the second
            // leaves a bare key unchanged because it does not start with "{".
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            webRequest.Dispose();
            result = NetSysInfoChange(result);
            if (!string.IsNullOrEmpty(result))
            {
                // A recognized warning ends the request here with a tip, and the callback never
                // runs.
                if (warn.ContainsKey(result))
                {
                    Tips_Net(warn[result]);
                    yield break;
                }
                if (ImdRead)
                {
                    AcEvet.Invoke(GetValue<T>(result));
                }
                else
                {
                    CashWay<T>(result, AcEvet);
                }
            }
            else
            {
                Tips_Net(LanguageManager.GetContentByKey("Chinese/NetError"));
            }
        }
    }

    /// <summary>
    /// For requests without a callback; TipsBank adds a success tip when the reply is not a warning
    /// key.
    /// </summary>
    IEnumerator NetCashWay(string action, WWWForm formData, Dictionary<string, string> warn, bool TipsBank = false)
    {
        UnityWebRequest webRequest = UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            webRequest.Dispose();
            Tips_Net(LanguageManager.GetContentByKey("Chinese/NetError"));
        }
        else
        {
            string result = NetSysInfoChange(webRequest.downloadHandler.text);
            webRequest.Dispose();
            result = NetSysInfoChange(result);
            if (!string.IsNullOrEmpty(result))
            {
                if (warn.ContainsKey(result))
                {
                    Tips_Net(warn[result]);
                    yield break;
                }
                if (TipsBank)
                {
                    Tips_Net("操作成功");
                }
            }
            else
            {
                Tips_Net(LanguageManager.GetContentByKey("Chinese/NetError"));
            }
        }
    }



    /// <summary>
    /// Like NetCashWay but always passes the string on. A failed request additionally calls
    /// PlayerStatusChange.InOffLine.
    /// </summary>
    IEnumerator NetStatusCashWay(string action, WWWForm formData, Dictionary<string, string> warn, CallBackNetDel<string> AcEvet)
    {
        UnityWebRequest webRequest = UnityWebRequest.Post(DKWeChatUtils.GetServerURL(action), formData);
        yield return webRequest.SendWebRequest();
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            webRequest.Dispose();
            Tips_Net(LanguageManager.GetContentByKey("Chinese/NetError"));
            MonoSingleton<PlayerStatusChange>.Instance.InOffLine();
        }
        else
        {
            string result = NetSysInfoChange(NetSysInfoChange(webRequest.downloadHandler.text));
            webRequest.Dispose();

            if (!string.IsNullOrEmpty(result))
            {
                if (warn.ContainsKey(result))
                {
                    Tips_Net(warn[result]);
                    yield break;
                }
                AcEvet.Invoke(result);
            }
            else
            {
                Tips_Net(LanguageManager.GetContentByKey("Chinese/NetError"));
            }
        }
    }

    void CashWay<T>(string result, CallBackNetDel<T> callBack)
    {
        // LitJson maps fields by name, and malformed JSON throws here before the callback.
        T r = JsonMapper.ToObject<T>(result);
        callBack.Invoke(r);
    }

    #region 通用方法

    /// <summary>
    /// With T as string the text comes back unchanged; with a numeric T, "3" becomes 3, and
    /// non-numeric text throws a FormatException.
    /// </summary>
    public static T GetValue<T>(string inValue)
    {
        return (T)Convert.ChangeType(inValue, typeof(T));
    }
    #endregion
}
/// <summary>
/// 关卡
/// </summary>
public class ToTal
{
    //"levels":2109
    public int levels;
}
/// <summary>
/// Shape read by NetSysInfoChange; only the error field is used.
/// </summary>
public class Error
{
    public string error;
}
public class Status
{
    public string status;
}
public class Status1
{
    public string status;
    public string ghbs;
}
public class Status2
{
    public string status;
    public string ihbs;
}
public class Status3
{
    public string status;
    public string ghbs;
    public string ihbs;
}
/// <summary>
/// Server values arrive as strings, including the numeric ones, so callers parse them as needed.
/// </summary>
[Serializable]
public class NetUserInfo
{
    public string nickname;
    public string avatarurl;
    public string hongbao;
    public string coins;
    public string daycoins;
    public string refreshday;
    public string coincashratio;
}

/// <summary>
/// gotlist holds invitees whose reward is claimed, with its amount in hongbao; waitlist holds those
/// still pending.
/// </summary>
public class NetInviteelist
{
    public Gotlist[] gotlist;
    public Waitlist[] waitlist;
}

public class Gotlist
{
    public string nickname;
    public string avatarurl;
    public string hongbao;
}

public class Waitlist
{
    public string nickname;
    public string avatarurl;
}

public class LoadCashRecordList
{
    public List< LoadCashRecord> list; 
}

public class LoadCashRecord
{
    public string way; //（1-普通支付宝提现，2-金币兑换红包）
    public string rmb; //（单位：红包元）
    public string time; //（例：2020年月日， 时:分）
    public string status; // （0-待审核，1-已打款，2-不通过）
    public string log;  //（审核不通过的原因）
}

public class LoadCoinCashInfo
{
    //{"coincashratio":"100","list":"10,50,100,500,1000"}
    public string coincashratio;
    public int[] list;

    public LoadCoinCashInfo()
    {

    }

    public LoadCoinCashInfo(string coincashratio, int[] list)
    {
        this.coincashratio = coincashratio;
        this.list = list;
    }
}
public class History
{
    public int PyChanel; // 1：支付宝 2：微信 3:中国银行 4：招商银行 何本题兑换时为负数
    public string Time ;//时间 2020-03-10 13:34
    public int Coin;  //金币
    public int status;  // 0、未审核 1、已经审核成功 2、审核失败

    public string log; // 拒绝原因

    public History()
    {

    }

    public History(int PyChanel, string Time, int Coin, int status, string log)
    {
        this.PyChanel = PyChanel;
        this.Time = Time;
        this.Coin = Coin;
        this.status = status;
        this.log = log;
    }
}
#region 网络关卡数据
/// <summary>
/// Shape of one level file: two image URLs plus point arrays that GetPicData turns into Point
/// objects.
/// </summary>
public class PicNetData
{
    public int level;
    public data data;
}
public class data
{
    public string image_1;
    public string image_2;
    public int[][] points;
}
/// <summary>
/// Stores the level as a string, so LitJson writes it quoted.
/// </summary>
public class NetLevelSaveData
{
    public string level;

    public NetLevelSaveData(int level)
    {
        this.level = level.ToString();
    }
}

/// <summary>
/// Its coroutines must be started by the caller through StartCoroutine. Each one downloads images
/// with a readable DownloadHandlerTexture and makes full-size sprites with a bottom-left pivot.
/// </summary>
public class NetTool : MonoSingleton<NetTool>
{
    public IEnumerator GetImage(string url, UnityEngine.UI.Image image)
    {

        UnityWebRequest wr = new UnityWebRequest(url);
        DownloadHandlerTexture texD1 = new DownloadHandlerTexture(true);
        wr.downloadHandler = texD1;
        yield return wr.SendWebRequest();
        // On any request error the image keeps its current sprite.
        if (string.IsNullOrEmpty(wr.error))
        {
            Texture2D texture1 = texD1.texture;
            Sprite sprite1 = Sprite.Create(texture1, new Rect(0, 0, texture1.width, texture1.height), new Vector2(0, 0));
            image.sprite = sprite1;
        }
        wr.Dispose();
    }

    public IEnumerator GetSprite(Pic pic, CallBack<LocalPic> callBack)
    {
        // The two images download one after the other. The callback runs only if both succeed, and
        // both requests are disposed either way.
        UnityWebRequest wr1 = new UnityWebRequest(pic.URL1);
        DownloadHandlerTexture texD1 = new DownloadHandlerTexture(true);
        wr1.downloadHandler = texD1;
        yield return wr1.SendWebRequest();

        UnityWebRequest wr2 = new UnityWebRequest(pic.URL2);
        DownloadHandlerTexture texD2 = new DownloadHandlerTexture(true);
        wr2.downloadHandler = texD2;
        yield return wr2.SendWebRequest();
        if (string.IsNullOrEmpty(wr1.error) && string.IsNullOrEmpty(wr2.error))
        {
            List<Point> Points = pic.Points;
            Texture2D texture1 = texD1.texture;
            Sprite sprite1 = Sprite.Create(texture1, new Rect(0, 0, texture1.width, texture1.height), new Vector2(0, 0));
            Texture2D texture2 = texD2.texture;
            Sprite sprite2 = Sprite.Create(texture2, new Rect(0, 0, texture2.width, texture2.height), new Vector2(0, 0));
            LocalPic localPic = new LocalPic(sprite1, sprite2, Points);
            callBack.Invoke(localPic);
        }
        wr1.Dispose();
        wr2.Dispose();
    }

    public IEnumerator GetImage(string url, UnityEngine.UI.Image image, string EvenStr)
    {

        UnityWebRequest wr = new UnityWebRequest(url);
        DownloadHandlerTexture texD1 = new DownloadHandlerTexture(true);
        wr.downloadHandler = texD1;
        yield return wr.SendWebRequest();
        if (string.IsNullOrEmpty(wr.error))
        {
            Texture2D texture1 = texD1.texture;
            Sprite sprite1 = Sprite.Create(texture1, new Rect(0, 0, texture1.width, texture1.height), new Vector2(0, 0));
            image.sprite = sprite1;
            // The event fires only after the sprite is assigned, so listeners see the new image.
            GlobalEvent.DispatchEvent(EvenStr);
        }
        wr.Dispose();
    }
}
#endregion
