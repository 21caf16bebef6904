/*
 * Runs the level-reward popup. Opening picks one of three panels from the player's gold in the
 * shared Data singleton and shows how many reward counts remain to the next multiple of 20. Both
 * close buttons are hidden and come back after three seconds. Opening the reward or taking the
 * bonus plays a video through PlayAvdio, then adds to Glod and redraws. The exit paths close the
 * window and open ClearanceWindow, except the bonus path, which first checks for a MainGameWindow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RedGamLevelWindow : UIWindowBase
{
    /// <summary>
    /// Amount granted by the last opened reward, shown by OnRefresh; it stays 0 until OpenRedPag's
    /// video callback sets it.
    /// </summary>
    public float _AddCoin = 0;
    public override void OnInit()
    {
        base.OnInit();
        GetButton("CloseBtn").onClick.AddListener(GetRedBtnOnClick);
        GetButton("Close_CloseBtn").onClick.AddListener(CloseRedPag);
        GetButton("OpenRedPagBtn").onClick.AddListener(OpenRedPag);
        GetButton("GetRedBtn").onClick.AddListener(GetRedBtnOnClick);
        GetButton("ReadBtn").onClick.AddListener(ReadBtn);
        GetButton("CloseNextBtn").onClick.AddListener(CloseNewRedPag);
        GetButton("GetNextLevelBtn").onClick.AddListener(UpRedLevel);
        // Both hint texts use 60 for Simplified Chinese and a smaller size for any other language.
        GetText("NextTxt_Open").fontSize = LanguageManager.CurrentLanguage == SystemLanguage.ChineseSimplified ? 60 : 38;
        GetText("NextTxt_Close").fontSize = LanguageManager.CurrentLanguage == SystemLanguage.ChineseSimplified ? 60 : 48;
        // The banner sprite is loaded by a language-specific resource name.
        GetImage("NewRedPag").sprite = ResourceManager.Load<Sprite>(LanguageManager.CurrentLanguage == SystemLanguage.ChineseSimplified ? "window-new-cn" : "window-new-en");
    }

    public override void OnOpen()
    {
        //显示提示信息
        var rptipTxt = GetText("NextTxt_Open");
        var rpclosetipsTxt = GetText("NextTxt_Close");
        // Example: redpagNum 27 gives 27 % 20 = 7, so "@" in the message becomes 13; at 40 the
        // remainder is 0 and the other message is used instead.
        string rptips = MonoSingleton<Data>.Instance.redpagNum % 20 != 0 ? LanguageManager.GetContentByKey("Chinese/NetBigRedPag").Replace("@", (20 - (MonoSingleton<Data>.Instance.redpagNum % 20)).ToString()) : LanguageManager.GetContentByKey("Chinese/BigRedPag");
        rpclosetipsTxt.text = rptips;
        rptipTxt.text = rptips;


        // Exactly zero gold shows state 0, the NextRedPag panel; any other amount shows the
        // CloseRedPag panel.
        if (MonoSingleton<Data>.Instance.Glod == 0)
        {
            StateUI(0);
        }
        else
        {
            StateUI(1);
        }

        // Both close buttons start hidden, and each three-second timer turns its own button back
        // on.
        GetGameObject("CloseNextBtn").SetActive(false);
        Timer.DelayCallBack(3, OpenNextCloseBtn);

        GetGameObject("Close_CloseBtn").SetActive(false);
        Timer.DelayCallBack(3, OpenCloseBtn);
        OnRefresh();
    }

    private void OpenNextCloseBtn(object[] objs)
    {
        GetGameObject("CloseNextBtn").SetActive(true);
        // The zero-length fade sets alpha to 0 at once, then the half-second fade brings the
        // button up to full opacity.
        AnimSystem.UguiAlpha(GetGameObject("CloseNextBtn"), 0, 1, 0, 0, InterpType.Default);
        AnimSystem.UguiAlpha(GetGameObject("CloseNextBtn"), 0, 1, 0.5f, 0, InterpType.Default);
    }

    private void OpenCloseBtn(object[] objs)
    {
        GetGameObject("Close_CloseBtn").SetActive(true);
        AnimSystem.UguiAlpha(GetGameObject("Close_CloseBtn"), 0, 1, 0, 0, InterpType.Default);
        AnimSystem.UguiAlpha(GetGameObject("Close_CloseBtn"), 0, 1, 0.5f, 0, InterpType.Default);
    }

    public override void OnRefresh()
    {
        // Gold is shown with two decimals, so 8.88 reads as "8.88".
        GetText("allCoin").text = MonoSingleton<Data>.Instance.Glod.ToString("f2");
        // The line is built from a localized prefix, then _AddCoin, then the localized unit.
        GetText("TxtRed").text = LanguageManager.GetContentByKey("Chinese/LevelGet") + _AddCoin + LanguageManager.GetContentByKey("Chinese/unit");
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.8f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }


    /// <summary>
    /// Shared by CloseBtn and GetRedBtn: it closes this window and moves on to ClearanceWindow.
    /// </summary>
    private void GetRedBtnOnClick()
    {
        CloseThisWindow();
        UIManager.OpenUIWindow<ClearanceWindow>();
    }

    private void CloseRedPag()
    {
        // Same path as GetRedBtnOnClick, but an interstitial is shown first.
        DKAdUtils.InterstitialShow();
        CloseThisWindow();
        UIManager.OpenUIWindow<ClearanceWindow>();
    }

    private void ReadBtn()
    {
        UIManager.OpenUIWindow<RedReadWindow>();
    }

    private void OpenRedPag()
    {
        PlayAvdio(() =>
        {
            // Power at or below zero is raised by one before the reward is granted; positive
            // values are left alone.
            if (MonoSingleton<Data>.Instance.Power <= 0)
            {
                MonoSingleton<Data>.Instance.Power = MonoSingleton<Data>.Instance.Power + 1;
            }

            // The value from DataSys.GetRedInt for the current count is divided by 100, so 150
            // becomes 1.5.
            _AddCoin = DataSys.GetRedInt(MonoSingleton<Data>.Instance.redpagNum) / 100f;
            MonoSingleton<Data>.Instance.Glod += _AddCoin;
            // Switches to the opened panel, then redraws gold and the reward line.
            StateUI(2);
            OnRefresh();
        });
    }

    private void CloseNextRedPag()
    {
        StateUI(1);
    }

    /// <summary>
    /// States 0, 1 and 2 each show exactly one panel; any other value hides all three.
    /// </summary>
    private void StateUI(int state)
    {
        GetGameObject("NextRedPag").SetActive(state == 0 ? true : false);
        GetGameObject("CloseRedPag").SetActive(state == 1 ? true : false);
        GetGameObject("OpenRedPag").SetActive(state == 2 ? true : false);
    }

    private void UpRedLevel()
    {
        PlayAvdio(() =>
        {
            // A fixed 8.88 is added after the video finishes, then the window closes.
            MonoSingleton<Data>.Instance.Glod += 8.88f;
            CloseNewRedPag();
        });
    }


    /// <summary>
    /// 关闭翻倍页面
    /// </summary>
    private void CloseNewRedPag()
    {
        // ClearanceWindow opens only when no MainGameWindow instance is registered in s_UIs.
        CloseThisWindow();
        if (UIManager.s_UIs["MainGameWindow"].Count <= 0)
        {
            UIManager.OpenUIWindow<ClearanceWindow>();
        }
    }
}
