/*
 * Screen shown after a lost level. On open it shows the banner, preloads a video ad, sets up the
 * native ad at width 950, listens for refreshCoin and shows the current Power and Glod from Data.
 * Its buttons retry the level, add power, open the bank, return home, or play a video and then
 * reopen GamePlayWindow. DKAdsShow places the native ad at center.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoserWindow : UIWindowBase
{

    public int _power;
    float _glod;
    Vector2 center = new Vector2(0.5f, 0.44f); //用来设置原生广告，
    int width = 950;  //设置原生广告宽度

    public override void OnInit()
    {
        base.OnInit();
        GetButton("Btnback").onClick.AddListener(() =>
       {
           UIManager.OpenUIWindow<MainGameWindow>();
       });
        GetButton("BtnRefreshGameLevel").onClick.AddListener(OnClickRefresjGameLevel);
        GetButton("BtnGlod").onClick.AddListener(OnClickGlod);
        GetButton("BtnProlong").onClick.AddListener(() =>
        {

            // OnClickProlong is passed as the callback of PlayAvdio, so GamePlayWindow opens only
            // through that path.
            PlayAvdio(OnClickProlong);
        });
        GetButton("BtnPower").onClick.AddListener(OnClickPower);


    }
    void OnClickGlod()
    {
        UIManager.OpenUIWindow<BankWindow>();
    }


    public override void OnOpen()
    {
        DKAdUtils.BannerShow();
        DKVideoAds.Load();
        InitReceiveAD(width);
        AddEventListener(EVT.refreshCoin);
        OnRefresh();
    }
    public override void OnRefresh()
    {
        _power = MonoSingleton<Data>.Instance.Power;
        _glod = MonoSingleton<Data>.Instance.Glod;
        GetText("TxtPower").text = _power.ToString();

        // Gold is shown with two decimals, for example 3.5 as "3.50", followed by the localized
        // unit text.
        GetText("TxtGlod").text = _glod.ToString("f2") + LanguageManager.GetContentByKey("Chinese/unit");
    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(gameObject, 0, 1,0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();

    }
    protected override void DKAdsShow()
    {
        ADEventControl.ShowNativeAds(center.x, center.y);
    }

    void OnClickRefresjGameLevel()
    {
        MonoSingleton<UIControl>.Instance.GoToPlayGame();
    }
    void OnClickProlong()
    {
        UIManager.OpenUIWindow<GamePlayWindow>();
    }
    void OnClickPower()
    {
        MonoSingleton<UIControl>.Instance.AddPower();

    }
}
