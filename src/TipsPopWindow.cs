/*
 * Login prompt. The login button closes the window and subscribes a handler to "Onlinesuccess",
 * chosen by whether a MainGameWindow is registered. It then starts login through
 * PlayerStatusChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TipsPopWindow : UIWindowBase
{

    public override void OnInit()
    {
        GetButton("BtnClose").onClick.AddListener(CloseThisWindow);
        GetButton("TipsPopBtn").onClick.AddListener(WeChatLogin);

    }

    public override void OnOpen()
    {
        
    }

    public override void OnRefresh()
    {

    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.6f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }

    private void WeChatLogin()
    {
        CloseThisWindow();
        // With a MainGameWindow registered, a successful login fetches reward info from NetSys;
        // otherwise it opens ShareWindow.
        if (UIManager.s_UIs["MainGameWindow"].Count > 0)
        {
            GlobalEvent.AddEvent("Onlinesuccess", _CallBackRedInfo, false);
        }
        else
        {
            GlobalEvent.AddEvent("Onlinesuccess", _CallBackShare, false);
        }
        // The listener is added before InOnline runs, so a success dispatched during that call can
        // still reach it.
        MonoSingleton<PlayerStatusChange>.Instance.InOnline();
    }

    private void _CallBackRedInfo(object[] objs)
    {
        MonoSingleton<NetSys>.Instance.GetRedInfo();
    }


    private void _CallBackShare(object[] objs)
    {
        UIManager.OpenUIWindow<ShareWindow>();

    }


}
