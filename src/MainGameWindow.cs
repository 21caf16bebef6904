/*
 * Home screen. OnInit wires the buttons, subscribes Down4AD to "BannerHeight", starts the ad
 * control and picks the title sprite by language. When gold is 0 at that point, it also registers
 * a callback that opens the red-packet level window. OnOpen plays the background music, shows the
 * banner, preloads video, sets up the native ad, listens for refreshCoin and redraws power and
 * gold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainGameWindow : UIWindowBase
{
    Vector2 center = new Vector2(0.5f, 0.575f); //用来设置原生广告，
    int width = 950;  //设置原生广告宽度

    public override void OnInit()
    {
        base.OnInit();
        GetButton("BtnPower").onClick.AddListener(OnClickPower);
        GetButton("BtnGlod").onClick.AddListener(OnClickGlod);
        GetButton("SetBtn").onClick.AddListener(OnClickSetBtn);
        GetButton("RedBtn").onClick.AddListener(OnClickRedBtn);
        GetButton("Btn2Readme").onClick.AddListener(OnClickBtn2Readme);
        GetButton("Btn2StartGame").onClick.AddListener(OnClickBtn2StartGame);
        GlobalEvent.AddEvent("BannerHeight",Down4AD);
        MonoSingleton<ADEventControl>.Instance.PlayAD();
        GetImage("BG").sprite = ResourceManager.Load<Sprite>(PlayStutes.isChinese ? "home-title" : "home-title-en");

        // Checked only in OnInit, so the callback is registered only when gold is 0 at first
        // initialization.
        if(MonoSingleton<Data>.Instance.Glod ==0)
        PlayStutes.LockLevelRedPagOpenWay(OpenNewRedPag);

    }

    void OpenNewRedPag()
    {
        UIManager.OpenUIWindow<RedGamLevelWindow>();
    }

    void OnClickGlod()
    {
        UIManager.OpenUIWindow<BankWindow>();
    }


    public override void OnOpen()
    {
        MonoSingleton<MusicMgr>.Instance.PlayBkMusic("BKMusic");
        DKAdUtils.BannerShow();
        DKVideoAds.Load();
        InitReceiveAD(width);
        AddEventListener(EVT.refreshCoin);
        OnRefresh();
    }
    public override void OnRefresh()
    {
        GetText("TxtPower").text = MonoSingleton<Data>.Instance.Power.ToString();

        GetText("TxtGlod").text = MonoSingleton<Data>.Instance.Glod.ToString("f2") + LanguageManager.GetContentByKey("Chinese/unit");
    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(gameObject,0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();

    }
    protected override void DKAdsShow()
    {
        ADEventControl.ShowNativeAds(center.x, center.y);
    }

    void OnClickPower()
    {
        MonoSingleton<UIControl>.Instance.AddPower();
    }

    void OnClickSetBtn()

    {
        UIManager.OpenUIWindow<SetWindow>();
    }

    void OnClickRedBtn()
    {
        // Without user info a tips popup opens instead; otherwise NetSys is asked for the
        // red-packet data.
        if (MonoSingleton<NetSys>.Instance.userInfo == null)
        {
            UIManager.OpenUIWindow<TipsPopWindow>();
            return;
        }
        MonoSingleton<NetSys>.Instance.GetRedInfo();

    }

    void OnClickBtn2Readme()
    {
        UIManager.OpenUIWindow<ReadMeWindow>();

    }
    void OnClickBtn2StartGame()
    {
        MonoSingleton<UIControl>.Instance.GoToPlayGame();

    }

    /// <summary>
    /// objs[0] must be a boxed float or the cast throws. The start button sits 20 above that
    /// height, so a banner height of 150 places it at y = 170.
    /// </summary>
    public void Down4AD(object[] objs)
    {
        GetRectTransform("Btn2StartGame").anchoredPosition = new Vector2(0 , (float)objs[0]+20);
    }
}
