using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class WithDrowWindow : UIWindowBase
{
    //提现发送的数据窗口
    string str1 ="";
    string str2 ="";
    string str3 ="";
    int mey;
    int _n;
    public override void OnInit()
    {
        base.OnInit();
        GetButton("CloseBtn").onClick.AddListener(CloseThisWindow);
        GetButton("TrueBtn").onClick.AddListener(EventBtnOnClick);
        // Each field is stored on every change. Until the user types, the values stay "".
        GetInputField("AccountIPF").onValueChanged.AddListener(EventChange1); //账户
        GetInputField("NameIPF").onValueChanged.AddListener(EventChange2); //名字
        GetInputField("PhoneIPF").onValueChanged.AddListener(EventChange3); //号码
    }

    public override void OnOpen()
    {
    }

    public override void OnRefresh()
    {
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.6f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });

        yield return new WaitForEndOfFrame();
    }
    private void EventChange1(string str)
    {
        str1 = str;
        Debug.Log("支付宝输入完成" + str);
    }
    private void EventChange2(string str)
    {
        str2 = str;
        Debug.Log("真实姓名" + str);
    }

    private void EventChange3(string str)
    {
        str3 = str;
        Debug.Log("手机号码" + str);
    }
    private void EventBtnOnClick()
    {
        // The invite red packet (-1) goes to RedCash with only the three text fields. Every other
        // amount goes to DmdCashCoin.
        if(_n==-1)
        {
            MonoSingleton<NetSys>.Instance.RedCash(str1, str2, str3);
            return;
        }
        MonoSingleton<NetSys>.Instance.DmdCashCoin(mey.ToString("n", CultureInfo.InvariantCulture), str1, str2, str3);
    }

    public void SetMoneyNumber(int n)
    {
        mey = n;

        // _n keeps the raw argument. -1 means the amount comes from userInfo.hongbao, truncated
        // toward zero, so "12.7" shows 12.
        _n = n;
        if (n == -1)
        {
            mey =(int) float.Parse(MonoSingleton<NetSys>.Instance.userInfo.hongbao, CultureInfo.InvariantCulture);
        }

        GetText("TxtDrawa").text = "提现金额：" + mey + "元";
    }


}
