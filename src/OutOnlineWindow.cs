/*
 * Confirmation popup. The close and false buttons only close it, while the true button switches
 * the player status through OutOnline and then closes. The root fades in over 0.3 seconds before
 * the base enter animation runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class OutOnlineWindow : UIWindowBase
{
    public override void OnInit()
    {
        GetButton("BtnClose").onClick.AddListener(CloseThisWindow);
        GetButton("FalseBtn").onClick.AddListener(CloseThisWindow);
        GetButton("TrueBtn").onClick.AddListener(() =>
         {
             // The status change runs before the window closes.
             MonoSingleton<PlayerStatusChange>.Instance.OutOnline();
             CloseThisWindow();
         });
        
    }
    public override void OnOpen()
    {
    }
    public override void OnRefresh()
    {
    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(m_uiRoot,0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();

    }
}
