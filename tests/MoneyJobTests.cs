/*
 * Drives the game through GameRun to check the money windows: the bank's tiers and raise, the
 * settings switches and login, the offline share login with its QR code and share picture, invite
 * red packets, the share window, the rules and the tips for server errors. Each test builds its
 * own GameRun, which brings its own server and save folder, and disposing it fails the test on any
 * logged exception. Between clicks, tests set state straight on statics such as Data.Instance,
 * NetSys.Instance and PlayStutes. Replies arrive over frames, so checks wait with Until or
 * SeesTip. One test reopens a second GameRun on the first run's DataPath to read back what a
 * restart keeps.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Bank, settings, WeChat login, invite red packets, sharing, rules, tips.</summary>
public class MoneyJobTests
{
    /// <summary>
    /// The editor login stores this as usercode. The share test expects it in PlayerPrefs and after
    /// c= in the invite link, and the invite test switches back to it after trying another code.
    /// </summary>
    const string EditorCode = "这里替换成你的测试code";

    /// <summary>
    /// Reads the amounts of the active items among Item0 to Item3 only and joins them with commas,
    /// so a hidden tier drops out. For example, after the raise to level 2 the result is
    /// "200,500,1000".
    /// </summary>
    static string Tiers(BankWindow bank) => string.Join(",", Enumerable.Range(0, 4)
        .Select(i => bank.GetGameObject("Item" + i)).Where(g => g.activeSelf).Select(g => g.transform.Find("BankBox/TxtMoney").GetComponent<Text>().text));

    static void PointServerAt(string url) =>
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", $"game-server.example={url};levels.example={url}");

    [Fact]
    public void BankListsTiersWarnsOfTooLittleGoldRaisesTheTierAndShowsRulesAndHistory()
    {
        using var run = new GameRun();
        run.LogIn();
        // 50 is below the smallest tier of 100. The main button must refuse with the low-balance
        // tip and open no withdrawal form.
        Data.Instance.Glod = 50;
        run.Click("BtnGlod");
        var bank = run.WaitFor<BankWindow>();
        Assert.Equal("100,200,500,1000", Tiers(bank));
        Assert.Equal("50.00", run.Text(bank, "CoinTxt"));
        // 50 is 50 short of 100, outside the margin of 10 named below, so the balance tip stays
        // hidden. Later, 95 is 5 short and shows it.
        Assert.False(bank.GetGameObject("TipsTxt").activeSelf);
        run.Click("mainBtn");
        run.SeesTip("红包余额不足");
        Assert.Null(run.Open<WithDrowWindow>());
        // The test keeps asserting on the same bank object after BtnGlod reopens the bank. It
        // relies on the reopened window being that instance.
        run.Click("Btnback");
        // Within 10 of the smallest amount the balance tip shows and a larger amount offers the raise.
        Data.Instance.Glod = 95;
        run.Click("BtnGlod");
        Assert.True(bank.GetGameObject("TipsTxt").activeSelf);
        // With 95 gold, choosing the 200 tier hides mainBtn, and UpRedBtn is clicked in its place.
        run.Click("Item1/BankBox");
        Assert.False(bank.GetGameObject("mainBtn").activeSelf);
        run.Click("UpRedBtn");
        Assert.Equal("确定将提现金额提高到200元", run.Text(run.Open<UpWithdrawTipsWindow>(), "TipsTxt"));
        // Confirming sets Redpaglevel to 2 and drops the 100 tier. The smallest tier is now 200,
        // and 95 is 105 short of it, beyond 10, so TipsTxt hides again.
        run.Click("TrueBtn");
        Assert.Null(run.Open<UpWithdrawTipsWindow>());
        Assert.Equal(2, Data.Instance.Redpaglevel);
        Assert.Equal("200,500,1000", Tiers(bank));
        Assert.True(bank.GetGameObject("mainBtn").activeSelf);
        Assert.False(bank.GetGameObject("TipsTxt").activeSelf);
        run.Click("ReadTips");
        Assert.StartsWith("1.每过一定关数会获得赏金", run.Text(run.WaitFor<RedReadWindow>(), "Text"));
        run.Click("CloseBtn");
        run.Click("Btn2History");
        var history = run.WaitFor<WithDrowHistoryWindow>();
        // The history window's private list is null until the reply has been handled. Only after
        // it is set is TxtNull checked, which shows here because this fresh account has no
        // records.
        var list = typeof(WithDrowHistoryWindow).GetField("_list_History", BindingFlags.Instance | BindingFlags.NonPublic);
        run.Until(() => list.GetValue(history) != null, what: "the history");
        Assert.True(history.GetGameObject("TxtNull").activeSelf);
    }

    [Fact]
    public void SettingsLogInAndOutAndStayAsSetAfterARestart()
    {
        string dataPath;
        using (var run = new GameRun())
        {
            // The folder is kept so the second run below reads the same save, as a restart would.
            dataPath = run.DataPath;
            run.Home();
            // A returning player: without a save the start sets every switch on again.
            Data.Instance.SaveLocal();
            run.Click("SetBtn");
            var set = run.WaitFor<SetWindow>();
            Assert.Equal("登录微信", run.Text(set, "ButtonTxt"));
            // Each switch starts on, so one click each turns all three off. The labels and the
            // MusicMgr flags follow, and PlaySound then gives null.
            foreach (var toggle in new[] { "SoundTgl", "BkTgl", "ShakeTgl" }) run.Click(toggle);
            Assert.Equal(("音效已关闭", "音乐已关闭", "震动已关闭"), (run.Text(set, "SoundTglLabel"), run.Text(set, "BKTglLabel"), run.Text(set, "ShakeLabel")));
            Assert.False(MusicMgr.Instance.SOUND_Music_IsOpen || MusicMgr.Instance.Bk_Music_IsOpen || MusicMgr.Instance.Vibrate);
            Assert.Null(MusicMgr.Instance.PlaySound("OnclickButton"));
            // The first OutOnlieBtn logs in, since the player is offline. Once online, the same
            // button asks for confirmation in OutOnlineWindow.
            run.Click("OutOnlieBtn");
            run.Until(() => PlayStutes.isOnline, what: "the login");
            run.Click("SetBtn");
            Assert.Equal("退出登录", run.Text(set, "ButtonTxt"));
            run.Click("OutOnlieBtn");
            // FalseBtn cancels the logout, so the player stays online.
            run.Click("FalseBtn");
            Assert.True(PlayStutes.isOnline);
            run.Click("SetBtn");
            run.Click("OutOnlieBtn");
            // TrueBtn logs out: the window closes, both status flags flip, userInfo is dropped and
            // the stored usercode becomes empty.
            run.Click("TrueBtn");
            Assert.Null(run.Open<OutOnlineWindow>());
            Assert.True(!PlayStutes.isOnline && PlayStutes.isOffLine);
            Assert.Null(NetSys.Instance.userInfo);
            Assert.Equal("", PlayerPrefs.GetString("usercode"));
        }
        // The restart must bring back all three switches off, their labels and a silent PlaySound,
        // while the login is not kept.
        using var again = new GameRun(dataPath: dataPath);
        again.Home();
        Assert.Null(MusicMgr.Instance.PlaySound("OnclickButton"));
        again.Click("SetBtn");
        var reopened = again.WaitFor<SetWindow>();
        Assert.False(reopened.GetToggle("SoundTgl").isOn || reopened.GetToggle("BkTgl").isOn || reopened.GetToggle("ShakeTgl").isOn);
        Assert.Equal(("音效已关闭", "音乐已关闭", "震动已关闭"), (again.Text(reopened, "SoundTglLabel"), again.Text(reopened, "BKTglLabel"), again.Text(reopened, "ShakeLabel")));
        Assert.Equal("登录微信", again.Text(reopened, "ButtonTxt"));
    }

    [Fact]
    public void ClearanceShareOfflineLogsInWithUserInfoQrImageAndSharePicture()
    {
        using var run = new GameRun();
        run.Home();
        // Clearance is opened directly, without playing a level, to reach its share button.
        UIManager.OpenUIWindow<ClearanceWindow>();
        // While offline, sharing first asks for login in TipsPopWindow. Closing the prompt leaves
        // the player offline. TipsPopBtn logs in through the editor login and then opens the share
        // window.
        run.Click("Btn2Share");
        run.WaitFor<TipsPopWindow>();
        run.Click("BtnClose");
        Assert.Null(run.Open<TipsPopWindow>());
        Assert.False(PlayStutes.isOnline);
        run.Click("Btn2Share");
        run.Click("TipsPopBtn");
        run.WaitFor<ShareWindow>();
        Assert.True(PlayStutes.isOnline && !PlayStutes.isOffLine);
        Assert.Equal(("测试玩家", "10"), (NetSys.Instance.userInfo.nickname, NetSys.Instance.userInfo.hongbao));
        Assert.Equal(EditorCode, PlayerPrefs.GetString("usercode"));
        // The image file at QRPath is decoded to RGBA and read back with ZXing. This checks that
        // the 128 by 128 code carries the invite link ending in the user code.
        var qr = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(NetSys.Instance.QRPath), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
        Assert.Equal((128, 128), (qr.Width, qr.Height));
        var link = new ZXing.BarcodeReaderGeneric().Decode(new ZXing.RGBLuminanceSource(qr.Data, 128, 128, ZXing.RGBLuminanceSource.BitmapFormat.RGBA32));
        Assert.Equal("https://game-server.example/zhaocha/invite.do?c=" + EditorCode, link?.Text);
        string picture = Path.Combine(run.DataPath, "lastss.png");
        // The share picture is written to lastss.png in DataPath some frames later, so the test
        // waits for the file. It is 1080 pixels wide.
        run.Until(() => File.Exists(picture), what: "the share picture");
        // The RedShare card shows the nickname and uses the 128 pixel QR texture as its sprite.
        var card = RedShare.Instance.transform;
        Assert.Equal("测试玩家", card.Find("ShareCanvas/BG/NameTxt").GetComponent<Text>().text);
        Assert.Equal(128, card.Find("ShareCanvas/BG/QRImg").GetComponent<Image>().sprite.texture.width);
        Assert.Equal(1080, StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(picture)).Width);
    }

    [Fact]
    public void InviteRedPacketsAskForLoginThenShowProgressOrTheEndWindow()
    {
        using var run = new GameRun();
        run.Home();
        run.Click("RedBtn");
        // TipsPopBtn logs in from the red packet prompt. The EditorCode account lists six friends
        // and opens the end window.
        run.Click("TipsPopBtn");
        var end = run.WaitFor<InviteRedEndWindow>();
        // The limit comes from userInfo.hongbao, which is 10. With 10.00 in hand the missing
        // amount is 10 − 10 = 0.
        run.Until(() => run.Text(end, "State3") == "满10元即可提现，仅差0元", what: "the status");
        Assert.Equal(("6", "10.00"), (run.Text(end, "TxtFriendNum"), run.Text(end, "MoneyTxt")));
        Assert.Equal(("好友一", "好友六"), (run.Text(end, "Item0/NameTxt"), run.Text(end, "Item5/NameTxt")));
        Assert.Contains("1.50元", run.Text(end, "Item0/StateTxt"));
        Assert.Contains("登录激活", run.Text(end, "Item5/StateTxt"));
        run.Click("Btnback");
        // Fewer than five claimed: the progress window.
        NetSys.Instance.code = "测试code2";
        run.Click("RedBtn");
        var invite = run.WaitFor<InviteRedWindow>();
        // "10.00" is split at the point into "10" and "00".
        Assert.Equal(("10", "00", "邀请好友领取红包（2/5）"), (run.Text(invite, "MoneyTxt1"), run.Text(invite, "MoneyTxt2"), run.Text(invite, "BtnTxt")));
        Assert.Equal(new Vector2(476, -80), invite.GetRectTransform("BubbleFaiger").anchoredPosition);
        run.Click("ShareBtn");
        run.WaitFor<ShareWindow>();
        // BG closes the share window, as the share test checks, and CloseBtn closes the invite
        // window.
        run.Click("BG");
        run.Click("CloseBtn");
        // A phone that writes a decimal comma reads and splits the amount as the server wrote it.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        run.Click("RedBtn");
        // The test waits on the kept invite object's enabled flag to see it shown again.
        run.Until(() => invite.enabled, what: "the invite window");
        Assert.Equal(("10", "00"), (run.Text(invite, "MoneyTxt1"), run.Text(invite, "MoneyTxt2")));
        CultureInfo.CurrentCulture = culture;
        run.Click("CloseBtn");
        // Below the user's limit the withdrawal only repeats how much is missing.
        NetSys.Instance.code = EditorCode;
        // Raising the limit to 20 leaves 10.00 short by 10. Both the status and the withdrawal tip
        // say so, and no form opens.
        NetSys.Instance.userInfo.hongbao = "20";
        run.Click("RedBtn");
        run.Until(() => run.Text(end, "State3") == "满20元即可提现，仅差10元", what: "the missing amount");
        run.Click("Btn2WithDraw");
        run.SeesTip("满20元即可提现，仅差10元");
        Assert.Null(run.Open<WithDrowWindow>());
        // A withdrawal already sent is pending.
        NetSys.Instance.userInfo.hongbao = "10";
        // RedCash is called directly with the form's values. After the reply, reopening shows
        // State1, and a further withdrawal only gives the 提现审核中 tip.
        NetSys.Instance.RedCash("pay@example.com", "张三", "13800000000");
        run.SeesTip("操作成功");
        run.Click("Btnback");
        run.Click("RedBtn");
        run.Until(() => end.GetGameObject("State1").activeSelf, what: "the pending state");
        run.Click("Btn2WithDraw");
        run.SeesTip("提现审核中");
        Assert.Null(run.Open<WithDrowWindow>());
    }

    [Fact]
    public void ShareWindowSharesTheSavedPictureAndTipsWhenThereIsNone()
    {
        using var run = new GameRun();
        run.LogIn();
        // The share buttons use NetSys.Instance.sspath, so the saved picture must exist first.
        run.Until(() => File.Exists(Path.Combine(run.DataPath, "lastss.png")), what: "the share picture");
        run.Click("RedBtn");
        run.WaitFor<InviteRedEndWindow>();
        run.Click("BtnShare");
        var share = run.WaitFor<ShareWindow>();
        run.Until(() => share.GetRectTransform("AniArea").anchoredPosition.Equals(Vector2.zero), what: "the panel");
        run.Click("WXBtn");
        // The share must log a line ending with sspath as its last entry.
        Assert.Equal("你点击屏幕‘100%’,‘100’%处，触发了分享：" + NetSys.Instance.sspath, run.Log.Last());
        run.Click("BG");
        Assert.Null(run.Open<ShareWindow>());
        // With sspath null, PYQBtn gives the load-failure tip. Counting the log first limits the
        // check to lines written after the click.
        NetSys.Instance.sspath = null;
        run.Click("BtnShare");
        int logged = run.Log.Count;
        run.Click("PYQBtn");
        run.SeesTip("数据加载失败，请稍后再试");
        Assert.DoesNotContain(run.Log.Skip(logged), line => line.Contains("触发了分享"));
    }

    [Fact]
    public void RulesWindowsShowTheRulesInTheLanguage()
    {
        using (var run = new GameRun())
        {
            run.Home();
            run.Click("Btn2Readme");
            var rules = run.WaitFor<ReadMeWindow>();
            Assert.StartsWith("1.游戏过程中需按照关卡要求找到全部不同点完成通关", run.Text(rules, "Text"));
            // The same Text uses size 60 for the Chinese rules and 43 for the English ones, as the
            // second run checks.
            Assert.Equal(60, rules.GetText("Text").fontSize);
            run.Click("CloseBtn");
            Assert.Null(run.Open<ReadMeWindow>());
            run.Click("SetBtn");
            // PlayReadBtn in settings opens the same rules window.
            run.Click("PlayReadBtn");
            Assert.NotNull(run.Open<ReadMeWindow>());
        }
        // GameRun does not reset this variable, so the finally block clears it for the tests that
        // follow.
        Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "English");
        try
        {
            using var run = new GameRun();
            run.Home();
            run.Click("Btn2Readme");
            var rules = run.WaitFor<ReadMeWindow>();
            Assert.StartsWith("1. During the game", run.Text(rules, "Text"));
            Assert.Equal(43, rules.GetText("Text").fontSize);
        }
        finally { Environment.SetEnvironmentVariable("UNITY_LANGUAGE", null); }
    }

    [Fact]
    public void ServerWarningsAndNetworkErrorsShowAsTips()
    {
        // Starting without the scene lets the host map point at a dead address before the first
        // requests.
        using var run = new GameRun(start: false);
        // The server stopped: the start says so and goes on offline.
        string server = GameServer.BaseUrl;
        PointServerAt("http://127.0.0.1:9");
        Player.BuildScene();
        run.SeesTip("网络连接失败，请检查网络");
        run.Home();
        // Back again: a request with no login code is refused.
        PointServerAt(server);
        run.Click("BtnGlod");
        run.Click("Btn2History");
        run.SeesTip("非法请求");
        run.Click("CloseBtn");
        run.Click("Btnback");
        // Without the server's switches only the login prompt logs in.
        run.Click("RedBtn");
        run.Click("TipsPopBtn");
        run.WaitFor<InviteRedEndWindow>();
        run.Click("Btnback");
        // Stopped after the login: the invite list cannot come.
        PointServerAt("http://127.0.0.1:9");
        run.Click("RedBtn");
        run.SeesTip("网络连接失败，请检查网络");
        // When the invite list request fails, the end window must stay closed and only the network
        // tip shows.
        Assert.Null(run.Open<InviteRedEndWindow>());
    }
}
