/*
 * Shows either the user agreement or the privacy policy in one scrolling panel. SetView sets the
 * title right away and asks NetSys for the matching text. The body arrives later through SetTxt,
 * which fills the text and rebuilds the content layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YHXYWindow : UIWindowBase
{
    //用户协议
    string strTop;
    string StrPlane;
    public override void OnInit()
    {
        GetButton("CloseBtn").onClick.AddListener(CloseThisWindow);
        // The close listener is added before the base OnInit runs.
        base.OnInit();
    }

    public override void OnOpen()
    {
    }

    public override void OnRefresh()
    {
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Fades the root to full alpha and the background mask to 0.6 over 0.3 seconds, then
        // starts the base enter animation from the completion callbacks.
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.6f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }

    public void SetView(bool isUserAgreement)
    {
        if (isUserAgreement)
        {
            strTop = "用户协议";
            // SetTxt is passed as the callback, so the body text stays as it was until the request
            // answers.
            MonoSingleton<NetSys>.Instance.GetTxtGetuserAgreement(SetTxt);
        }
        else
        {
            strTop = "隐私政策";
            MonoSingleton<NetSys>.Instance.GetTxtPrivacyPolicy(SetTxt);
        }
        // The title is shown at once, before the body text has loaded.
        ShowView();
    }

    void SetTxt(string txt)
    {
        GetText("Txt").text = txt;
        // Forces the Content rect to resize to the new text in this frame, so the scroll range
        // fits the loaded length.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetRectTransform("Content"));
    }

    //用于修改标题
    void ShowView()
    {
        GetText("TopTxt").text = strTop;
    }
}
