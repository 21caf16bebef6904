/*
 * Quit-level confirmation. Opening sets GameLock on GamePlayWindow and dispatches events that turn
 * effects off and touch lock on. Confirming closes and opens MainGameWindow. Cancel or close waits
 * one frame, then lifts the touch lock, clears GameLock and dispatches OpenPlayTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsOutGameWindow : UIWindowBase
{

    public override void OnInit()
    {
      
        GetButton("BtnClose").onClick.AddListener(FalseBack);
        GetButton("FalseBtn").onClick.AddListener(FalseBack);
        GetButton("TrueBtn").onClick.AddListener(BtnOnClick);

    }

    public override void OnOpen()
    {
        // Uses the result of GetUI directly, so a GamePlayWindow must exist when this opens.
        UIManager.GetUI<GamePlayWindow>().GameLock = true;
        GlobalEvent.DispatchEvent("Effect", false);
        GlobalEvent.DispatchEvent("TouchLock", true);
    }


    public override void OnClose()
    {
        base.OnClose();
       
    }

    public override void OnRefresh()
    {
      
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }

    private void BtnOnClick()
    {
        CloseThisWindow();
        // This path leaves the locks set here; only FalseBack releases them.
        UIManager.OpenUIWindow<MainGameWindow>();

    }

    private void FalseBack()
    {
        CloseThisWindow();
        // The release runs in a coroutine that waits for the end of the current frame before
        // unlocking.
        StartCoroutine(OpenLock());

    }

    IEnumerator OpenLock()
    {
        yield return new WaitForEndOfFrame();
        GlobalEvent.DispatchEvent("TouchLock", false);
        UIManager.GetUI<GamePlayWindow>().GameLock = false;
        GlobalEvent.DispatchEvent("OpenPlayTime");
    }
}
