/*
 * Switches between offline and WeChat-backed online play. LoadStartGame subscribes LoginStartGame
 * and starts the WeChat login. On success the code is stored, NetSys.Login fetches the user, and
 * GetPlayerInfo updates the PlayStutes flags and raises "Onlinesuccess". GetPlayerNetData sends
 * the server save into Data.CreatGameData.
 */
using System.Collections.Generic;

using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// 判断在线和离线状态
/// </summary>
public class PlayerStatusChange : MonoSingleton<PlayerStatusChange>
{
    public void OutOnline()//删除本地缓存数据然后退出到离线模式
    {
        // Deleting the stored code makes the next launch behave as though the player never logged
        // in; the deletion also clears the NetSys session.
        PlayerPrefs.DeleteKey("usercode");
        MonoSingleton<NetSys>.Instance.ClearNetInfo();
        PlayStutes.isOffLine = true;
        PlayStutes.isOnline = false;
    }
    public void InOnline()//在线模式
    {
        LoadStartGame();
    }
    public void InOffLine()//离线模式
    {
        MonoSingleton<Data>.Instance.CreatGameData(false);//OffLine

        UIManager.OpenUIWindow<MainGameWindow>();
    }
    private void CanRefreshGame()
    {
        SceneManager.LoadScene(0);
    }

    private DKWeChatListener.WeChatLoginHandler weChatLogin;

    public void LoadStartGame()
    {
        ///获取用户登录信息
        DKWeChatListener.WeChatLoginEvent -= weChatLogin;
        weChatLogin = LoginStartGame;
        DKWeChatListener.WeChatLoginEvent += weChatLogin;
        GlobalEvent.DispatchEvent(EVT.OpenNetLoading);
        DKWeChatUtils.Login();
    }

    private void LoginStartGame(bool isOK, string result)
    {
        GlobalEvent.DispatchEvent(EVT.CloseNetLoading);
        if (isOK)
        {
            MonoSingleton<NetSys>.Instance.code = result;
            PlayerPrefs.SetString("usercode", result);
            GetUserInfo();
        }
        else
        {
            UIManager.Tips(result);
        }
    }
    /// <summary>
    /// 根据code获取用户信息
    /// </summary>
    private void GetUserInfo()
    {
        MonoSingleton<NetSys>.Instance.Login(GetPlayerInfo);
    }

    private void GetPlayerInfo(NetUserInfo netUser)
    {
        MonoSingleton<NetSys>.Instance.userInfo = netUser;
        // Reaching this point does not turn online play on by itself; it is enabled only when the
        // current language is Simplified Chinese.
        PlayStutes.isOnline = LanguageManager.CurrentLanguage == SystemLanguage.ChineseSimplified;
        PlayStutes.isOffLine = false;
        GlobalEvent.DispatchEvent("Onlinesuccess");
        // Removing the event right after dispatching makes "Onlinesuccess" listeners fire once per
        // registration.
        GlobalEvent.RemoveEvent("Onlinesuccess");
    }

    /// <summary>
    /// 得到玩家数据
    /// </summary>
    public void GetPlayerNetData()
    {
        MonoSingleton<NetSys>.Instance.ReadData(InjectPlayerData);
    }

    private void InjectPlayerData(string data)
    {
        Dictionary<string, NetData> results = JsonMapper.ToObject<Dictionary<string, NetData>>(data);
        Dictionary<string, string> result = new Dictionary<string, string>();
        foreach (var item in results)
        {
            // Only each entry's val is kept, which turns the map into a flat field-to-value object
            // that the JSON round trip maps onto PlayerData.
            result.Add(item.Key, item.Value.val);
        }
        string dataJson = JsonMapper.ToJson(result);
        MonoSingleton<Data>.Instance.CreatGameData(true, JsonMapper.ToObject<PlayerData>(dataJson));
    }
}
