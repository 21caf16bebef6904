/*
 * Brief popup that closes itself one second after opening, fading its whole GameObject in over 0.3
 * seconds on entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsOneWindow : UIWindowBase
{
   
   public override void OnOpen()
    {
        TimerCallBack callBack = (objs) =>
        {
            CloseThisWindow();
        };
        // The timer passes arguments, but the callback ignores them and just closes.
        Timer.DelayCallBack(1, callBack);
    }

    public override void OnRefresh()
    {
        
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(gameObject, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }
}
