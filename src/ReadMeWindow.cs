/*
 * Shows the game's rules screen. Each open fills one text element with the Chinese or English
 * rules string, picked from the current language, and the close button wired once in
 * initialization dismisses it. Entry fades the window root and the background mask in together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReadMeWindow : UIWindowBase
{
    private string ChineseTxt = "1.游戏过程中需按照关卡要求找到全部不同点完成通关\n2.每局游戏仅可使用一次提示\n3.游戏结束后玩家自行选择观看广告领取奖励或直接开始下一关\n4.若游戏失败后则需玩家重新开始当前关卡";
    private string EnglishTxt = "1. During the game, all the different points should be found according to the requirements of the level to complete the clearance.\n2. The hint can only be used once per level.\n3. After the game, the player can choose to watch advertisement to get the reward or directly start the next level.\n4. If the game fails, the player needs to restart the current level.";
    public override void OnInit()
    {
        base.OnInit();
        GetButton("CloseBtn").onClick.AddListener(CloseThisWindow);
    }

    public override void OnOpen()
    {
        // Only Simplified Chinese selects the Chinese text; every other language falls back to
        // English.
        GetText("Text").text = SystemLanguage.ChineseSimplified == LanguageManager.CurrentLanguage ? ChineseTxt : EnglishTxt;
        // Font size follows the same language test: 60 for Chinese and 43 otherwise.
        GetText("Text").fontSize = SystemLanguage.ChineseSimplified == LanguageManager.CurrentLanguage ? 60 : 43;
    }

    public override void OnRefresh()
    {
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Both fades start from zero alpha and last 0.3 seconds, and each completion callback
        // starts the base entry coroutine with the callbacks passed in.
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj=> { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        // The mask stops at 0.6 alpha, so the screen behind stays partly visible.
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.6f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }
}
