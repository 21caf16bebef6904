using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Mended faults of withdrawals, the history, ads and server replies, each through the running game and the stand-in server.</summary>
public class FaultTests
{
    static WithDrowWindow FillWithdrawal(GameRun run, string account)
    {
        var form = run.WaitFor<WithDrowWindow>();
        form.GetInputField("AccountIPF").text = account;
        form.GetInputField("NameIPF").text = "张三";
        form.GetInputField("PhoneIPF").text = "13800000000";
        run.Click("TrueBtn");
        return form;
    }

    /// <summary>Logs in and opens the withdrawal form of the invite red packet's end window.</summary>
    static InviteRedEndWindow WithdrawInviteRedPacket(GameRun run)
    {
        run.LogIn();
        run.Click("RedBtn");
        var end = run.WaitFor<InviteRedEndWindow>();
        run.Until(() => end.GetGameObject("State3").activeSelf, what: "state 3");
        run.Click("Btn2WithDraw");
        return end;
    }

    [Fact]
    public void BankWithdrawalSendsItsAmountAndTheHistoryListsIt()
    {
        using var run = new GameRun();
        run.LogIn();
        run.Click("BtnGlod");
        // Gold is capped just below the smallest amount of tiers 1 to 4, so it suffices only at a
        // level outside them, where the amount of the tier chosen before is kept.
        Data.Instance.Redpaglevel = 0;
        Data.Instance.Glod = 150;
        run.Click("mainBtn");
        Assert.Equal("提现金额：100元", run.Text(run.Open<WithDrowWindow>(), "TxtDrawa"));
        FillWithdrawal(run, "pay@example.com");
        run.SeesTip("操作成功");
        run.Click("Btn2History");
        var history = run.WaitFor<WithDrowHistoryWindow>();
        run.Until(() => history.GetText("Item0/HistoryTxt2").text.Contains("+100元"), what: "the record");
        Assert.False(history.GetGameObject("TxtNull").activeSelf);
    }

    [Fact]
    public void InviteWithdrawalSendsHbcashAndTheEndWindowShowsItPending()
    {
        using var run = new GameRun();
        var end = WithdrawInviteRedPacket(run);
        Assert.Equal("提现金额：10元", run.Text(run.Open<WithDrowWindow>(), "TxtDrawa"));
        FillWithdrawal(run, "pay@example.com");
        run.SeesTip("操作成功");
        run.Click("Btnback");
        run.Click("RedBtn");
        run.Until(() => end.GetGameObject("State1").activeSelf && !end.GetGameObject("State3").activeSelf, what: "pending state");
    }

    [Fact]
    public void MusicAndVibrationStayAsSetAfterAVideo()
    {
        using var run = new GameRun();
        run.Home();
        MusicMgr.Instance.Vibrate = false;
        run.Click("BtnPower");
        Assert.True(MusicMgr.Instance.Bk_Music_IsOpen);
        Assert.False(MusicMgr.Instance.Vibrate);
    }

    [Fact]
    public void AnErrorReplyShowsItsTip()
    {
        using var run = new GameRun();
        WithdrawInviteRedPacket(run);
        FillWithdrawal(run, "");
        run.SeesTip("填写的信息有误，请检查后重试");
    }
}
