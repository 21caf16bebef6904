/*
 * Confirmation for raising the withdrawal target. SetUpLevel stores the target level, maps it to
 * an amount and writes the message. Confirming saves the level as Redpaglevel in Data, asks
 * BankWindow to rebuild its scroll view, then closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpWithdrawTipsWindow : UIWindowBase
{

    private int _amount;
    private int _target;

    public override void OnInit()
    {
        GetButton("BtnClose").onClick.AddListener(CloseThisWindow);
        GetButton("TrueBtn").onClick.AddListener(UpRedLevel);
        GetButton("FalseBtn").onClick.AddListener(CloseThisWindow);
    }

    public override void OnOpen()
    {

    }

    public override void OnRefresh()
    {

        // Levels 1 to 4 map to 100, 200, 500 and 1000; any other value keeps the previous _amount,
        // which starts at 0.
        switch (_target)
        {
            case 1:
                _amount = 100;
                break;
            case 2:
                _amount = 200;
                break;
            case 3:
                _amount = 500;
                break;
            case 4:
                _amount = 1000;
                break;
            default:
                break;
        }

        // The message is a localized prefix, the amount, then the localized unit, so level 3 shows
        // 500 between them.
        GetText("TipsTxt").text = LanguageManager.GetContentByKey("Chinese/QDJTXJETGD") + _amount + LanguageManager.GetContentByKey("Chinese/unit");
    }


    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }

    private void UpRedLevel()
    {
        // Uses the result of GetUI directly, so a BankWindow must exist when this is confirmed.
        MonoSingleton<Data>.Instance.Redpaglevel = _target;
        UIManager.GetUI<BankWindow>().ViewScrollView();
        CloseThisWindow();
    }


    public void SetUpLevel(int uplevel)
    {
        // The text is redrawn at once, so the message matches the new target.
        _target = uplevel;
        OnRefresh();
    }
}
