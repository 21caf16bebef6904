/*
 * Login screen. The WeChat button first pings the network through NetSys; only in that callback
 * does it check that WeChat can start and that the consent toggle is on before going online. The
 * guest button goes offline directly. The toggle value is cached in isonToggle and written to
 * PlayerPrefs as "isread" on every change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadWndWindow : UIWindowBase
{
    public override void OnInit()
    {

        GetButton("LoadBtn").onClick.AddListener(WeChatLogin);
        GetButton("BtnYKDL").onClick.AddListener(GuestLogin);
        GetButton("BtnTxtYHXY").onClick.AddListener(Btn2OpenUserAgreement);
        GetButton("BtnTxtYSZC").onClick.AddListener(Btn2OpenPrivacyPolicy);
        GetToggle("LognTg").onValueChanged.AddListener(SetToggle);

        base.OnInit();

    }
    public override void OnOpen()
    {
        // Reads the consent toggle when the window opens; a later change comes through its listener.
        SetToggle(GetToggle("LognTg").isOn);
    }
    public override void OnRefresh()
    {

    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(gameObject, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();

    }

    void WeChatLogin()
    {
        // OnClickWeChatLogin runs only as the ping callback.
        MonoSingleton<NetSys>.Instance.NetworkPing(OnClickWeChatLogin);
    }
    void GuestLogin()
    {
        MonoSingleton<PlayerStatusChange>.Instance.InOffLine();
    }
    bool ToggleforProtocol()
    {
       return GetToggle("LognTg").isOn;
    }

    /// <summary>
    /// SetView(true) shows the user agreement and SetView(false) the privacy policy, in the same
    /// window type.
    /// </summary>
    void Btn2OpenUserAgreement()
    {
        UIManager.OpenUIWindow<YHXYWindow>().SetView(true);

    }
    void Btn2OpenPrivacyPolicy()
    {
        UIManager.OpenUIWindow<YHXYWindow>().SetView(false);
    }

    void OnClickWeChatLogin()
    {
        if (!DKWeChatUtils.Available())
        {
            TipsShow("微信无法启动");
            return;
        }
        if (isonToggle)
        {
            MonoSingleton<PlayerStatusChange>.Instance.InOnline();
        }
        else
        {
            TipsShow("未同意协议");
        }

    }
    bool isonToggle;
    /// <summary>
    /// Stores 1 for on and 0 for off, so the saved flag always matches the last toggle value seen.
    /// </summary>
    void SetToggle(bool ison)
    {
        isonToggle = ison;
        PlayerPrefs.SetInt("isread", ison ? 1 : 0);
    }
}
