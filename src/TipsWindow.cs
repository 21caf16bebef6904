/*
 * One-second message popup. The caller passes text through TipsTxt, which stores it and writes it
 * on refresh. Opening places the background 700 units up when native ads are shown, or at 0
 * otherwise, then schedules a close after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsWindow : UIWindowBase
{

    private string Tips_Txt;
   
   public override void OnOpen()
    {
        // y is 700 when ADEventControl.IsShowNativeAds is true, else 0.
        GetGameObject("TipsBG").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, ADEventControl.IsShowNativeAds? 700 : 0);
        TimerCallBack callBack = (objs) =>
        {
            CloseThisWindow();
        };
        Timer.DelayCallBack(1, callBack);
    }

    public override void OnRefresh()
    {
        GetText("TipsTxt").text = Tips_Txt;
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.6f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }

    public void TipsTxt(string Txt)
    {
        // Stored so that any later refresh writes the same text again.
        Tips_Txt = Txt;
        OnRefresh();
    }

}
