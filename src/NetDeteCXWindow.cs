/*
 * Prompt shown while the network is unavailable. The hint text is in Chinese when the current
 * language is Simplified Chinese and in English otherwise. Both the button and Update close the
 * window and dispatch "StartRun"; Update polls reachability every frame and triggers as soon as a
 * connection appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class NetDeteCXWindow : UIWindowBase
{
    public override void OnInit()
    {
        base.OnInit();
        GetButton("Button").onClick.AddListener(Onclick);
        GetText("Txt2GoTo").text= LanguageManager.CurrentLanguage == SystemLanguage.ChineseSimplified ? "允许访问网络、即可开始游戏\n前往 设置 > 全名来找茬 > 无线数据\n> WLAN与蜂窝网络\n" : "Allow access to the network, you can start the game\nGo Setting >  Wireless&networks\n> WLAN|Moblie network\n";
    }
    public override void OnOpen()
    {

    }
    public override void OnRefresh()
    {

    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(gameObject,0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
           StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();

    }
    void Onclick()
    {
        CloseThisWindow();
        GlobalEvent.DispatchEvent("StartRun");
    }


    /// <summary>
    /// With no button press, this polling is what lets the game continue once Wi-Fi or mobile data
    /// comes back.
    /// </summary>
    private void Update()
    {
        if (IsNetworkReachability())
        {
            Onclick();
        }
    }
    /// <summary>
    /// Both local-network and carrier-data reachability count as connected; NotReachable falls to
    /// default and returns false.
    /// </summary>
    public bool IsNetworkReachability()
    {       
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork://WiFi
                return true;
            case NetworkReachability.ReachableViaCarrierDataNetwork://手机网络
                return true;
           
            default:
                return false;
        }    
    }
}
