/*
 * Shows the withdrawal history in a recycling scroll view. OnOpen requests cash records from
 * NetSys, and View turns each one into a History entry, stores the list and hooks the scroll
 * view's callbacks to it. The scroll view then calls itemCountFunc for the row count and
 * updateFunc for each visible row, which formats the row through the shared rich-text fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WithDrowHistoryWindow : UIWindowBase
{
    //提现记录窗口
    private List<History> _list_History;
    /// <summary>
    /// Gets its value in OnInit, so OnInit must run before View uses it.
    /// </summary>
    AillieoUtils.ScrollView scrollView;
    /// <summary>
    /// These prefixes and suffixes hold rich-text colour and size tags, so opening and closing
    /// strings are joined around each value.
    /// </summary>
    string txt48 = "<color=#1F44BC><size=48>" + "+";
    string txt30 = "<color=#F50000><size=30>";
    string txt30Log = "<color=#333333><size=30>";
    string txtend48 = "元" + "</size></color>";
    string txtend = "</size></color>";
    string txtStatus0 = "<color=#ED5445><size=30>未通过审核</size></color>";
    string txtStatus1 = "<color=#ED5445><size=30>审核中</size></color>";
    string txtStatus2 = "<color=#ED5445><size=30>审核没过</size></color>";
    string txtLF = "\n";
    /// <summary>
    /// Shared scratch strings that are overwritten for every row drawn.
    /// </summary>
    string StrType;
    string StrTime;
    string StrWarn;
    public override void OnInit()
    {
        base.OnInit();
        GetButton("CloseBtn").onClick.AddListener(CloseThisWindow);
        scrollView = GetGameObject("HistoryScrollView").GetComponent<AillieoUtils.ScrollView>();
    }

    public override void OnOpen()
    {
        MonoSingleton<NetSys>.Instance.DmdCashRecord(View);
    }

    public override void OnRefresh()
    {
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Fades the root to full alpha and the background mask to 0.6 over 0.3 seconds, and each
        // fade's completion callback starts the base enter animation.
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.6f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });

        yield return new WaitForEndOfFrame();
    }

    void View(LoadCashRecordList HistoryNet)
    {
        List<History> history = new List<History>();
        // way, rmb and status are parsed with int.Parse, so a value such as "12.5" or an empty
        // string throws and no list is built.
        foreach (LoadCashRecord item 
            in HistoryNet.list)
        {
            history.Add(
                new History(
                    int.Parse(item.way),
                    item.time, 
                    int.Parse(item.rmb), 
                    int.Parse(item.status),
                    item.log
                    ));
        }
        _list_History= history;

        // TxtNull is shown only when the server returned no records.
        GetGameObject("TxtNull").SetActive(history.Count==0);
        // The callbacks are set before UpdateData so the refresh reads the new _list_History.
        scrollView.SetUpdateFunc(updateFunc);
        scrollView.SetItemCountFunc(itemCountFunc);
        scrollView.UpdateData(true);
    }

    private void updateFunc(int index, RectTransform item)
    {
        History history = _list_History[index];
        SetMoneyBox(index, item, history.PyChanel, history.Time, history.Coin, history.status, history.log);
    }
    /// <summary>
    /// Writes the channel label, time and amount line into the row's three Text children.
    /// </summary>
    void SetMoneyBox(int index, RectTransform item, int PyChanel, string Time, int Coin, int status, string log)
    {
        item.gameObject.SetActive(true);
        switch (PyChanel)
        {
            case 0:
                // Channel 0 and channel 1 each get their own label.
                StrType = "支付宝提现";
                break;
            case 1:
                StrType = "微信提现";
                break;
            default:
                break;
        }

        StrTime = Time;
        // Status 1 shows only the amount, such as "+50元". Status 0 adds a red "未通过审核" line and the
        // log text, and any other status adds "未审核" and the log.
        if (status == 1)
            StrWarn = (txt48 + Coin + txtend48);
        else if (status == 0)
            StrWarn = txt48 + Coin + txtend48 + txtLF + txt30 + "未通过审核" + txtend + txt30Log + log + txtend;
        else
            StrWarn = txt48 + Coin + txtend48 + txtLF + txt30 + "未审核" + txtend + txt30Log + log + txtend;
        item.Find("HistoryTxt1").GetComponent<Text>().text = StrType;
        item.Find("HistoryTime").GetComponent<Text>().text = StrTime;
        item.Find("HistoryTxt2").GetComponent<Text>().text = StrWarn;
    }

    private int itemCountFunc()
    {
        // Throws if the scroll view asks for a count before View has filled _list_History.
        return _list_History.Count;
    }
}
