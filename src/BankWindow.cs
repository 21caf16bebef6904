/*
 * Shows a withdrawal screen. On open it reads the player's Glod balance and Redpaglevel, builds
 * the amounts offered at that level, and feeds them to a recycled ScrollView through updateFunc
 * and itemCountFunc. Each row is a toggle in one group, and turning one on stores its amount in
 * _toggleMoney and a target level in _upLevel. It also shows either mainBtn or UpRedBtn. mainBtn
 * checks the balance before opening the withdrawal form, and UpRedBtn opens a tips window with
 * _upLevel. The banner ad is hidden while the window is open and shown again on close.
 */
using System;
using AillieoUtils;
using CoffeeFramework.Windows;
using DKFRAMEWORK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#pragma warning disable

public class BankWindow : UIWindowBase
{
    /// <summary>
    /// Balance snapshot taken in OnOpen and used only for the CoinTxt label; the balance checks
    /// read Data.Instance.Glod directly.
    /// </summary>
    private float _glod;
    private ScrollView scrollView;
    /// <summary>
    /// Amounts for the current level, rebuilt on each ViewScrollView; row index i shows
    /// info.list[i].
    /// </summary>
    private LoadCoinCashInfo info;
    /// <summary>
    /// Amount of the last selected row; for levels 1-4 OnClickWithDrow overwrites it before use.
    /// </summary>
    private int _toggleMoney;
    /// <summary>
    /// Set to row index plus Redpaglevel when a row is selected, and handed to
    /// UpWithdrawTipsWindow.
    /// </summary>
    private int _upLevel;

    public override void OnInit()
    {
        GetButton("Btnback").onClick
            .AddListener(() => { CloseThisWindow(); });
        GetButton("mainBtn").onClick.AddListener(OnClickWithDrow);
        GetButton("ReadTips").onClick.AddListener(OnClickOpenTips);
        GetButton("Btn2History").onClick.AddListener(OnClickOpenHistory);
        GetButton("UpRedBtn").onClick.AddListener(() =>
        {
            UIManager.OpenUIWindow<UpWithdrawTipsWindow>().SetUpLevel(_upLevel);
        });

        scrollView = GetGameObject("BankSV").GetComponent<ScrollView>();
        // Simplified Chinese gets the Chinese notice at font size 40; any other language gets the
        // English notice at size 30.
        GetText("Text").text = LanguageManager.CurrentLanguage == SystemLanguage.ChineseSimplified
            ? "提现说明：\n1:支付宝提现需要实名认证，请务必把支付宝实名认证。\n2:提现申请3个工作日内审核，审核通过即可到账。 \n3:如出现作弊行为，有权拒绝支付。"
            : "matters need attention:\n1:PayPal withdrawal requires real-name authentication, please be sure to verify PayPal's real-name authentication.\n2:Your withdrawal application will be checked in 3 working days, and the money will arrive upon approval. \n3:Have the right to refuse payment if cheating occurs.";

        GetText("Text").fontSize = LanguageManager.CurrentLanguage == SystemLanguage.ChineseSimplified ? 40 : 30;
    }

    public override void OnOpen()
    {
        _glod = Data.Instance.Glod;
        DKAdUtils.BannerHide();
        ViewScrollView();
    }

    public override void OnRefresh()
    {
    }

    private void OnClickOpenTips()
    {
        UIManager.OpenUIWindow<RedReadWindow>();
    }

    private void OnClickOpenHistory()
    {
        UIManager.OpenUIWindow<WithDrowHistoryWindow>();
    }

    /// <summary>
    /// The threshold is the smallest amount of the current tier, so selecting a larger toggle does
    /// not raise it; with enough gold the withdrawal form opens for that amount.
    /// </summary>
    private void OnClickWithDrow()
    {
        // At level 2 with Glod 150, 150 < 200 shows the tip; with Glod 250 the form opens for 200,
        // even when the 500 row is selected.
        switch (Data.Instance.Redpaglevel)
        {
            case 1:
                _toggleMoney = 100;
                break;
            case 2:
                _toggleMoney = 200;
                break;
            case 3:
                _toggleMoney = 500;
                break;
            case 4:
                _toggleMoney = 1000;
                break;
        }

        // Outside levels 1-4 _toggleMoney keeps whatever a toggle or earlier click last set.
        if (Data.Instance.Glod < _toggleMoney)
        {
            TipsShow(LanguageManager.GetContentByKey("Chinese/HBBZ"));
            return;
        }
        UIManager.OpenUIWindow<WithDrowWindow>().SetMoneyNumber(_toggleMoney);
    }

    public void ViewScrollView()
    {
        int[] amounts = Array.Empty<int>();
        // Level 1 offers all four amounts and each higher level drops the smallest, so for levels
        // 1-4 the first entry equals the minimum OnClickWithDrow uses.
        switch (Data.Instance.Redpaglevel)
        {
            case 1:
                amounts = new int[] {100, 200, 500, 1000};
                break;
            case 2:
                amounts = new int[] {200, 500, 1000};
                break;
            case 3:
                amounts = new int[] { 500, 1000};
                break;
            case 4:
                amounts = new int[] {1000};
                break;
        }
        info = new LoadCoinCashInfo("1",amounts );
     
        // Callbacks are set before UpdateData so the refresh reads the info just built.
        scrollView.SetUpdateFunc(updateFunc);
        scrollView.SetItemCountFunc(itemCountFunc);
        scrollView.UpdateData(true);

        GetText("CoinTxt").text = _glod.ToString("f2");
        // TipsTxt is shown when the balance is within 10 of the lowest amount. At level 1, Glod
        // 90.5 shows it (90.5 >= 90) and Glod 89 hides it.
        GetGameObject("TipsTxt").SetActive(Data.Instance.Glod >= info.list[0] - 10);
    }

    /// <summary>
    /// Called for each visible row; rows may be reused, so the row's earlier listener is removed
    /// before the one for its current amount is added.
    /// </summary>
    private void updateFunc(int index, RectTransform item)
    {
        // Captured per call so each row's listener keeps its own amount and index.
        int _money = info.list[index];
        item.gameObject.SetActive(true);
        item.transform.Find("BankBox/TxtMoney").GetComponent<Text>().text = _money.ToString();
        // Sharing the scroll view's ToggleGroup makes rows exclusive, so turning one on turns the
        // previous one off.
        item.transform.Find("BankBox").GetComponent<Toggle>().group =
            scrollView.GetComponent<ToggleGroup>();
        item.transform.Find("BankBox").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        item.transform.Find("BankBox").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {
            if (ison)
            {
                _toggleMoney = _money;
                // At level 2, picking index 1 (amount 500) gives _upLevel 3.
                _upLevel = index + Data.Instance.Redpaglevel;
                // The first row always restores mainBtn; a later row shows UpRedBtn only when the
                // balance is within 10 of the first amount.
                if (index > 0 && Data.Instance.Glod >= info.list[0] - 10)
                {
                    BtnRedUpState(true);
                }
                else
                {
                    BtnRedUpState(false);
                }
            }
        });

        // Selecting the first row fires the listener, so _toggleMoney and the button state are set
        // before any tap.
        if (index == 0)
        {
            item.transform.Find("BankBox").GetComponent<Toggle>().isOn = true;
        }
    }

    private int itemCountFunc()
    {
        return info.list.Length;
    }

    private void BtnRedUpState(bool isUpRedPagLevel)
    {
        // Exactly one of the two buttons is active after each call.
        GetGameObject("UpRedBtn").SetActive(isUpRedPagLevel);
        GetGameObject("mainBtn").SetActive(!isUpRedPagLevel);
    }

    public override void OnClose()
    {
        base.OnClose();
        // Pairs with BannerHide in OnOpen.
        DKAdUtils.BannerShow();
    }
}
