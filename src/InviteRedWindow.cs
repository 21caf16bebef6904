/*
 * Red-packet invite popup showing the amount and up to five friend slots. OnOpen takes NetSys's
 * friend list and hands it to SetRefresh. Among the first five friends, SetRefresh counts the
 * inactive ones into _gotNum and stores the 1-based slot of the first friend who is not inactive
 * as GrayPoint. RefreshView writes the amount and count, puts a UserFG avatar under each AddPoint
 * slot, and moves the bubble and text to the GrayPoint slot. Every AddPoint button and the share
 * button open ShareWindow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class InviteRedWindow : UIWindowBase
{
    float _money; //红包金额
    float _gotNum;
    public List<UserData> list_userdata;
    /// <summary>
    /// 0 means every one of the first five friends is inactive, and the bubble is hidden; otherwise
    /// it is a slot from 1 to 5.
    /// </summary>
    private int GrayPoint;//哪个人点了不是灰色

    public override void OnInit()
    {
        base.OnInit();
        GetButton("CloseBtn").onClick.AddListener(CloseThisWindow);
        for (int i = 1; i <= 5; i++)
        {
            GetButton("AddPoint" + i).onClick.AddListener(Share);
        }
        GetButton("ShareBtn").onClick.AddListener(Share);

    }
    public override void OnOpen()
    {
        list_userdata = MonoSingleton<NetSys>.Instance.list_userdata;
        SetRefresh(list_userdata);

    }
    public override void OnRefresh()
    {

    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.6f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1);
        yield return new WaitForEndOfFrame();

    }
    void RefreshView()
    {
        // The invariant culture guarantees a '.' separator, so 12.5 becomes "12.50" and splits
        // into "12" and "50".
        string[] moneyParts = _money.ToString("f2", CultureInfo.InvariantCulture).Split('.');
        GetText("MoneyTxt1").text = moneyParts[0];
        GetText("MoneyTxt2").text = moneyParts[1];
        GetText("BtnTxt").text = "邀请好友领取红包（" + _gotNum + "/5）";

        // i = -1 puts the player's own avatar in AddPoint0, and friends 0 to 4 go into AddPoint1
        // to AddPoint5; the i < 5 check skips any later friends.
        for (int i = -1; i < list_userdata.Count; i++)
        {

            if (i < 5)
            {
                if (i == -1)
                {
                    GameObject obj = GameObject.Instantiate(ResourceManager.Load<GameObject>("UserFG"));
                    obj.transform.SetParent(GetImage("AddPoint" + (i + 1)).transform, false);


                    Image img = obj.transform.Find("HandImg").GetComponent<Image>();
                    img.GetComponent<Coffee.UIExtensions.UIEffect>().effectFactor = 0;
                    StartCoroutine(MonoSingleton<NetTool>.Instance.GetImage(MonoSingleton<NetSys>.Instance.userInfo.avatarurl, img));

                    continue;
                }
                GameObject obj1 = GameObject.Instantiate(ResourceManager.Load<GameObject>("UserFG"));
                obj1.transform.SetParent(GetImage("AddPoint" + (i + 1)).transform, false);
                obj1.transform.Find("HandImg").GetComponent<Coffee.UIExtensions.UIEffect>().effectFactor = list_userdata[i].inactive ? 0 : 1;
                StartCoroutine(MonoSingleton<NetTool>.Instance.GetImage(list_userdata[i].Usersprite, obj1.transform.Find("HandImg").GetComponent<Image>()));
            }
        }
        GetImage("BubbleFaiger").gameObject.SetActive(GrayPoint != 0);
        GetText("TxtInactive").gameObject.SetActive(GrayPoint != 0);
        if (GrayPoint != 0)
        {
            // x is 14 + GrayPoint * 154, so slot 1 gives 168 and slot 3 gives 476. The bubble
            // image moves to the left side for slots above 2.
            GetImage("BubbleFaiger").GetComponent<RectTransform>().anchoredPosition = new Vector2(14 + GrayPoint * 154, -80);
            GetImage("BubbleImg").GetComponent<RectTransform>().anchoredPosition = new Vector2(GrayPoint > 2 ? -130 : 130, -45);
            GetText("TxtInactive").GetComponent<RectTransform>().anchoredPosition = new Vector2(14 + GrayPoint * 154, 65);
        }
    }
    /// <summary>
    /// Shows a fixed 100.00 amount and moves the bubble, its image and the inactive text to 9999,
    /// 9999 so they fall outside the view.
    /// </summary>
    void ViewStatus2()
    {
        GetText("MoneyTxt1").text = "100";
        GetText("MoneyTxt2").text = "00";
        GetText("BtnTxt").text = "邀请好友领取红包!";
        GetImage("BubbleFaiger").GetComponent<RectTransform>().anchoredPosition = new Vector2(9999, 9999);
        GetImage("BubbleImg").GetComponent<RectTransform>().anchoredPosition = new Vector2(9999, 9999);
        GetText("TxtInactive").GetComponent<RectTransform>().anchoredPosition = new Vector2(9999, 9999);
    }
    public void SetRefresh(List<UserData> _list_hand)
    {
        _money = float.Parse(MonoSingleton<NetSys>.Instance.userInfo.hongbao, CultureInfo.InvariantCulture);
        _gotNum = 0;
        GrayPoint = 0;
        // Only the first five friends count, which matches the five slots and the "/5" in the
        // button text.
        for (int i = 0; i < Mathf.Min(_list_hand.Count, 5); i++)
        {
            if (_list_hand[i].inactive)
            {
                _gotNum++;
            }
            // GrayPoint is reset above, so each refresh points at the first friend still inactive.
            if (!_list_hand[i].inactive && GrayPoint == 0)
            {
                GrayPoint = i + 1;
            }
        }
        list_userdata = _list_hand;
        // Closes the network loading overlay before drawing.
        GlobalEvent.DispatchEvent(EVT.CloseNetLoading);

        RefreshView();
    }
    public void Share()
    {
        UIManager.OpenUIWindow<ShareWindow>();

    }

}
