/*
 * Shows the level-cleared screen. Each OnOpen advances Data.Instance.GameLevel, clears the current
 * picture, and saves locally and through NetSys. It then draws the coin and power counts and
 * registers for EVT.refreshCoin, with OnRefresh redrawing the two labels. Buttons lead to the main
 * window, the next level, the bank window, sharing, and adding power.
 */
using System.Collections;
using System.Collections.Generic;
using CoffeeFramework.Windows;
using DG.Tweening;
using DKFRAMEWORK;
using UnityEngine;
using UnityEngine.SceneManagement;
#pragma warning disable

public class ClearanceWindow : UIWindowBase
{
    public override void OnInit()
    {
        base.OnInit();

        GetButton("Btnback").onClick
            .AddListener(() => { UIManager.OpenUIWindow<MainGameWindow>(); });

        GetButton("NextGameLevel").onClick.AddListener(NextGameLevel);
        GetButton("CoinImg").onClick.AddListener(OnClickGlod);
        GetButton("Btn2Share").onClick.AddListener(OnClickShare);
        GetButton("Btn2Power").onClick.AddListener(OnClickPower);
    }

    public override void OnOpen()
    {
        DKVideoAds.Load();
        DKAdUtils.BannerShow();
        InitReceiveAD(width);
        // Incremented on every OnOpen, before both save calls, so both saves hold the new level.
        Data.Instance.GameLevel += 1;
        // GamePlayWindow.OnOpen reads Data.Instance.Pics, so a picture has to be set again before
        // the next round opens.
        Data.Instance.Pics = null;
        Data.Instance.SaveLocal();
        NetSys.Instance.SavePlayerLevelData();
        OnRefresh();
        AddEventListener(EVT.refreshCoin);
    }

    public override void OnRefresh()
    {
        GetText("TxtCoinImg").text = Data.Instance.Glod.ToString("f2") +
                                     LanguageManager.GetContentByKey("Chinese/unit");
        GetText("TxtPower").text = Data.Instance.Power.ToString();
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Fades alpha from 0 to 1 over 0.3 s; base EnterAnim starts only in the fade's completion
        // callback, so its callbacks run after the fade.
        AnimSystem.UguiAlpha(gameObject, 0, 1, 0.30f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            delegate(object[] obj) { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }

    private Vector2 center = new Vector2(0.5f, 0.5f);
    private int width = 950;

    protected override void DKAdsShow()
    {
        // Passes the 0.5/0.5 components of center as the ad position.
        ADEventControl.ShowNativeAds(center.x, center.y);
    }


    private void NextGameLevel()
    {
        UIControl.Instance.GoToPlayGame();
    }

    //分享
    private void OnClickShare()
    {
        // Each call takes its own callback: one opens ShareWindow, the other TipsPopWindow.
        PlayStutes.OnlinePlay(() => { UIManager.OpenUIWindow<ShareWindow>(); });
        PlayStutes.OffLine((() => { UIManager.OpenUIWindow<TipsPopWindow>(); }));
    }


    private void OnClickPower()
    {
        UIControl.Instance.AddPower();
    }


    private void OnClickGlod()
    {
        UIManager.OpenUIWindow<BankWindow>();
    }
}
