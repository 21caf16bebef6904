/*
 * Shows the invite summary of the player's friends and its withdrawal state. SetRefresh adds up
 * the money of friends flagged inactive. NetLoad and Load then form a coroutine chain that fetches
 * one avatar at a time, with each finished request calling NetLoad again. When the chain ends,
 * View fills the texts, asks NetSys for the withdrawal status and binds the scroll view to
 * UpdateFunc and ItemCountFunc. The fields list_userdata, allMoney, state and lackTips are shared
 * across these steps. UserData holds one friend's row data plus the sprite that Load fills in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class InviteRedEndWindow : UIWindowBase
{
    /// <summary>
    /// Set by SetRefresh; NetLoad, Load, UpdateFunc and ItemCountFunc all index into it, so the
    /// scroll view's row index is a position in this list.
    /// </summary>
    public List<UserData> list_userdata;

    int personNum;
    float allMoney;
    /// <summary>
    /// Fill of the Slider in state 3, computed as allMoney / 100, so 55 collected gives 0.55.
    /// </summary>
    float slider;
    /// <summary>
    /// Starts as 1 when at least 100 is collected, otherwise 3, and is then overwritten by the
    /// server reply in View; OnClickWithDrawa reads it.
    /// </summary>
    int state;
    AillieoUtils.ScrollView scrollView;

    public override void OnInit()
    {
        base.OnInit();
        scrollView = GetGameObject("DynamicScrollView").GetComponent<AillieoUtils.ScrollView>();

        GetButton("Btn2WithDraw").onClick.AddListener(OnClickWithDrawa);
        GetButton("BtnShare").onClick.AddListener(ShareEvent);
        GetButton("Btnback").onClick.AddListener(() =>
        {
            UIManager.OpenUIWindow<MainGameWindow>();
        });
    }

    public override void OnOpen()
    {
        DKAdUtils.BannerHide();
    }
    public override void OnRefresh()
    {

    }
    /// <summary>
    /// Needs a non-empty list because it reads the first entry. Example: three friends, two
    /// inactive with 30 and 25, gives allMoney 55, slider 0.55 and state 3.
    /// </summary>
    public void SetRefresh(List<UserData> _list_hand)
    {
        list_userdata = _list_hand;
        personNum = _list_hand.Count;
        allMoney = 0;
        for (int i = 0; i < _list_hand.Count; i++)
        {
            if (_list_hand[i].inactive)
            {
                allMoney += _list_hand[i].money;
            }
        }
        slider = allMoney / 100f;
        if (allMoney >= 100f)
        {
            state = 1;
        }
        else
        {
            state = 3;
        }
        _countSprite = 0;
        // If the first friend already has a sprite, the loading overlay is closed at once, but
        // NetLoad still runs the download chain.
        if (list_userdata[0].usesprite != null)
        {
            GlobalEvent.DispatchEvent(EVT.CloseNetLoading);
        }
        NetLoad();
    }

    private int _countSprite;
    void NetLoad()
    {

        // Downloads run one after another because Load increments the counter and calls back here.
        // With 4 friends, indexes 0 to 2 are fetched and then View runs.
        if (_countSprite < list_userdata.Count - 1)
        {
            string imgurl = list_userdata[_countSprite].Usersprite;
            StartCoroutine(Load(imgurl));
        }
        else
        {
            GlobalEvent.DispatchEvent(EVT.CloseNetLoading);
            View();
        }
    }
    /// <summary>
    /// A failed request leaves the friend's sprite as it was, but the counter still advances so the
    /// chain goes on. The sprite covers the whole texture with its pivot at the bottom-left corner.
    /// </summary>
    IEnumerator Load(string url)
    {
        UnityEngine.Networking.UnityWebRequest wr = new UnityEngine.Networking.UnityWebRequest(url);
        UnityEngine.Networking.DownloadHandlerTexture texD1 = new UnityEngine.Networking.DownloadHandlerTexture(true);
        wr.downloadHandler = texD1;

        yield return wr.SendWebRequest();
        if (string.IsNullOrEmpty(wr.error))
        {
            var _tex = texD1.texture;
            list_userdata[_countSprite].usesprite = Sprite.Create(_tex, new Rect(0, 0, _tex.width, _tex.height), new Vector2(0, 0));

        }
        wr.Dispose();

        _countSprite++;
        NetLoad();
    }

    /// <summary>
    /// Can run more than once, since OnClickWithDrawa also calls it; each run asks for the status
    /// again and rebinds the scroll view.
    /// </summary>
    void View()
    {
        GetText("TxtFriendNum").text = personNum.ToString();
        GetText("MoneyTxt").text = allMoney.ToString("f2");
        MonoSingleton<NetSys>.Instance.RedCashStatus((_state) =>
        {
            // Any reply other than "no" must be an integer string, because int.Parse is applied to
            // it.
            if (_state == "no")
            {
                state = 3;
            }
            else
            {
                state = int.Parse(_state);
            }
            // Only one panel shows for a state of 1, 2 or 3; any other value hides all three.
            GetGameObject("State1").gameObject.SetActive(state == 1);
            GetGameObject("State2").gameObject.SetActive(state == 2);
            GetGameObject("State3").gameObject.SetActive(state == 3);
            if (state == 3)
            {
                var limit = MonoSingleton<NetSys>.Instance.userInfo.hongbao;
                // Text is also kept in lackTips so a tap on withdraw can repeat it, e.g. limit
                // "10" and 7.5 collected gives a gap of 2.5.
                lackTips = GetText("State3").text = "满" + limit + "元即可提现，仅差" + (float.Parse(limit, CultureInfo.InvariantCulture) - allMoney) + "元";
                GetSlider("Slider").value = slider;
            }
        });

        scrollView.SetUpdateFunc(UpdateFunc);
        scrollView.SetItemCountFunc(ItemCountFunc);
        scrollView.UpdateData(true);
    }

    /// <summary>
    /// Compares the total against the server limit hongbao, parsed with the invariant culture.
    /// State 1 only shows a tip. Otherwise it opens the withdraw window with -1 and reruns View to
    /// refresh the status.
    /// </summary>
    void OnClickWithDrawa()
    {
        if (allMoney >= float.Parse(MonoSingleton<NetSys>.Instance.userInfo.hongbao, CultureInfo.InvariantCulture))
        {
            if(state == 1)
            {
                TipsShow("提现审核中");
                return;
            }
            UIManager.OpenUIWindow<WithDrowWindow>().SetMoneyNumber(-1);
            View();
        }
        else
        {
            // lackTips is only set once View has seen state 3; before that the tip is empty.
            TipsShow(lackTips);
        }
    }
    string lackTips;

    /// <summary>
    /// Starts NetTool's image coroutine and then, in the same frame, sets the cached usesprite,
    /// which can be null. The effect factor is 0 for inactive friends and 1 otherwise.
    /// </summary>
    void UpdateFunc(int index, RectTransform item)
    {
        var userData = list_userdata[index];
        item.gameObject.SetActive(true);

        StartCoroutine(MonoSingleton<NetTool>.Instance.GetImage(userData.Usersprite, item.transform.Find("Mask/ImgHand").GetComponent<Image>()));
        item.transform.Find("Mask/ImgHand").GetComponent<Image>().sprite = userData.usesprite;
        item.transform.Find("Mask/ImgHand").GetComponent<Coffee.UIExtensions.UIEffect>().effectFactor = userData.inactive ? 0 : 1;
        item.transform.Find("NameTxt").GetComponent<Text>().text = userData.name;
        item.transform.Find("StateTxt").GetComponent<Text>().text = userData.inactive ? "<color=#1F44BC><size=96>" + userData.money.ToString("f2") + "元</size></color>" : "<color=#1AA100><size=72>下载App，登录激活!</size></color>";
        // A recycled row drops the ShareEvent of the friend it showed before.
        item.transform.Find("StateTxt").transform.GetComponent<Button>().onClick.RemoveListener(ShareEvent);
        if (!userData.inactive)
        {
            item.transform.Find("StateTxt").transform.GetComponent<Button>().onClick.AddListener(ShareEvent);
        }
    }
    int ItemCountFunc()
    {
        return list_userdata.Count;
    }
    void ShareEvent()
    {
        UIManager.OpenUIWindow<ShareWindow>();
    }
}
/// <summary>
/// One friend row; usesprite stays null until Load succeeds for that entry.
/// </summary>
public class UserData
{
    public string name;
    public float money;
    public string Usersprite;
    public bool inactive;

    public Sprite usesprite;
    public UserData(string name, float money, string Usersprite, bool inactive)
    {
        this.name = name;
        this.money = money;
        this.Usersprite = Usersprite;
        this.inactive = inactive;
    }
}
