/*
 * Runs the screen where the player either taps to nudge for an update or chooses to move on to the
 * next level. OnOpen shows the current level in Chinese or English. Replay bumps the level and
 * reloads the picture queue once a network ping answers. Both the back button and Replay open
 * MainGameWindow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UrgeWindow : UIWindowBase
{
    //催阅Ui界面
    public override void OnInit()
    {
        GetButton("UrgeBtn").onClick.AddListener(Urge);//催阅
        GetButton("ReplayBtn").onClick.AddListener(Replay);//我已悟透继续答题
        GetButton("Btnback").onClick.AddListener(() =>
        {
            UIManager.OpenUIWindow<MainGameWindow>();
        });
    }

    public override void OnOpen()
    {
        // Chinese builds "第N关" and any other language builds "level:N"; with gameLevel 5 that
        // gives "第5关" or "level:5".
        GetText("LevelGameTxt").text = LanguageManager.CurrentLanguage== SystemLanguage.ChineseSimplified ? ("第" + MonoSingleton<Data>.Instance.gameLevel + "关") : ("level:" + MonoSingleton<Data>.Instance.gameLevel);
    }

    public override void OnRefresh()
    {
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Fades this window from alpha 0 to 1 over 0.3 seconds and starts the base enter animation
        // only when the fade completes.
        AnimSystem.UguiAlpha(gameObject, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, (_ =>
            {
                StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
            }));

        yield return new WaitForEndOfFrame();
    }

    private void Replay()
    {
        // The level goes up before the main window opens, so MainGameWindow sees the new level.
        MonoSingleton<Data>.Instance.GameLevel += 1;
        // InitPicQueue runs in the ping callback, while the next line opens the main window right
        // away without waiting for it.
        MonoSingleton<NetSys>.Instance.NetworkPing(() => { MonoSingleton<PicControl>.Instance.InitPicQueue(); });
        UIManager.OpenUIWindow<MainGameWindow>();
    }
    //催阅
    private void Urge()
    {
        TipsShow(LanguageManager.GetContentByKey("Chinese/TJGX"));
    }
}
