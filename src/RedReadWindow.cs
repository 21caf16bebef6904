/*
 * Shows the reward-activity rules. Each open sets one text to a Chinese or English string, chosen
 * by the current language, with a font size of 60 or 43. The close button registered in
 * initialization closes the window, and entry fades the root to full opacity and the mask to 0.6
 * over 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RedReadWindow : UIWindowBase
{
    /// <summary>
    /// Fixed rule texts; only the one matching the language test is shown.
    /// </summary>
    private readonly string ChineseTxt = "1.每过一定关数会获得赏金\n2.赏金将不断积累，当总金额达到100元时即可提现\n3.赏金达到提现标准后点击提现按钮通过引导即可提现\n4.当用户删除app后，现金余额将清零\n5.本活动最终解释权归《全民来找茬》游戏所有";
    private readonly string EnglishTxt = "1. User will get a reward after passing some levels.\n2. The reward will accumulate and be withdrawn once the total amount reaches 100$.\n3. After the bounty reaches the minimum withdrawal requirements, user can withdraw the cash through the guidance.\n4. When the user deletes the app, the cash reserve will be set at zero.\n5. The final interpretation of this activity belongs to Find Difference.";

    public override void OnInit()
    {
        GetButton("CloseBtn").onClick.AddListener(CloseThisWindow);
    }

    public override void OnOpen()
    {
        // Only Simplified Chinese picks the Chinese text; any other language shows English.
        GetText("Text").text = SystemLanguage.ChineseSimplified == LanguageManager.CurrentLanguage ? ChineseTxt : EnglishTxt;
        GetText("Text").fontSize = SystemLanguage.ChineseSimplified == LanguageManager.CurrentLanguage ? 60 : 43;
    }

    public override void OnRefresh()
    {
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Each fade's completion starts the base EnterAnim with the callbacks passed in.
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.6f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }
}
