/*
 * Gathers the account, real name and phone entered for a withdrawal and sends them to NetSys
 * together with the amount. A caller sets the amount through SetMoneyNumber, and the input-field
 * listeners keep the three text fields current as the user types. The confirm button then picks
 * the request by the raw amount: -1 goes to RedCash and any other amount goes to DmdCashCoin.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class WithDrowWindow : UIWindowBase
{
    //提现发送的数据窗口
    string account ="";
    string realName ="";
    string phone ="";
    int money;
    int _moneyNumber;
    public override void OnInit()
    {
        base.OnInit();
        GetButton("CloseBtn").onClick.AddListener(CloseThisWindow);
        GetButton("TrueBtn").onClick.AddListener(EventBtnOnClick);
        GetInputField("AccountIPF").onValueChanged.AddListener(EventAccountChange); //账户
        GetInputField("NameIPF").onValueChanged.AddListener(EventNameChange); //名字
        GetInputField("PhoneIPF").onValueChanged.AddListener(EventPhoneChange); //号码
    }

    public override void OnOpen()
    {
    }

    public override void OnRefresh()
    {
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Fades the root to full alpha and the background mask to 0.6, and each completion
        // callback starts the base enter animation.
        AnimSystem.UguiAlpha(m_uiRoot, 0, 1, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        AnimSystem.UguiAlpha(m_bgMask, 0, 0.6f, 0.3f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            obj => { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });

        yield return new WaitForEndOfFrame();
    }
    private void EventAccountChange(string str)
    {
        // Each keystroke overwrites the stored value, so the field keeps the latest full text.
        account = str;
        Debug.Log("支付宝输入完成" + str);
    }
    private void EventNameChange(string str)
    {
        realName = str;
        Debug.Log("真实姓名" + str);
    }

    private void EventPhoneChange(string str)
    {
        phone = str;
        Debug.Log("手机号码" + str);
    }
    private void EventBtnOnClick()
    {
        // The invite red packet (-1) goes to RedCash with only the three text fields. Every other
        // amount goes to DmdCashCoin.
        if(_moneyNumber==-1)
        {
            MonoSingleton<NetSys>.Instance.RedCash(account, realName, phone);
            return;
        }
        // The "n" format under the invariant culture adds group separators and two decimals, so
        // 1234 is sent as "1,234.00".
        MonoSingleton<NetSys>.Instance.DmdCashCoin(money.ToString("n", CultureInfo.InvariantCulture), account, realName, phone);
    }

    /// <summary>
    /// Must be called before confirming; otherwise money and _moneyNumber stay 0 and "0.00" is
    /// sent.
    /// </summary>
    public void SetMoneyNumber(int n)
    {
        money = n;

        // _moneyNumber keeps the raw argument. -1 means the amount comes from userInfo.hongbao,
        // truncated toward zero, so "12.7" shows 12.
        _moneyNumber = n;
        if (n == -1)
        {
            // float.Parse throws if hongbao is not a number in invariant format.
            money =(int) float.Parse(MonoSingleton<NetSys>.Instance.userInfo.hongbao, CultureInfo.InvariantCulture);
        }

        GetText("TxtDrawa").text = "提现金额：" + money + "元";
    }


}
