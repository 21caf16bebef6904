/*
 * Popup offering one power point for watching a video. Its text and icon are set on each open. The
 * main button refuses when power is already 5 or more; otherwise it plays a video whose callback
 * adds one point, closes the popup and starts the game.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class PowerPopWindow : UIWindowBase
{
    public override void OnInit()
    {
        base.OnInit();
        GetButton("CloseBtn").onClick.AddListener(CloseThisWindow);
        GetButton("Button").onClick.AddListener(OnClickButton);
    }
    public override void OnOpen()
    {
        GetText("Text").text = LanguageManager.GetContentByKey("Chinese/TLBZRead");
        GetImage("CoinBG").sprite = ResourceManager.Load<Sprite>("btn-video");
        GetImage("CoinBG").GetComponent<RectTransform>().sizeDelta = new Vector2(104f, 84f);
    }
    public override void OnRefresh()
    {
    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();

    }
    void OnClickButton()
    {
        // A value of 5 or more counts as full and only shows a failure tip, so the video never
        // plays.
        if (MonoSingleton<Data>.Instance.Power >= 5)
        {
            UIManager.Tips(LanguageManager.GetContentByKey("Chinese/PowerFail"));
            return;
        }
        PlayAvdio(GetPower);
    }
    /// <summary>
    /// Runs only as the video callback. It adds one point, so 3 becomes 4, and then closes the
    /// popup and goes straight into play.
    /// </summary>
    void GetPower()
    {
        MonoSingleton<Data>.Instance.Power += 1;
        CloseThisWindow();
        MonoSingleton<UIControl>.Instance.GoToPlayGame();
    }
}
