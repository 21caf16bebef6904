/*
 * Plays levels through GameRun: taps and touches on the picture, the hint, back and time-out, the
 * level and new-player red packets, clearance, power and its refill, and the urge window after the
 * last level. Home takes the new-player packet and waits for the level queue so that Btn2StartGame
 * has a level. Play then waits past the 0.5 s before taps count. Private fields read by reflection
 * let tests read or end the level timer, see when PicControl has finished loading, and move the
 * power refill time. Level points are given from the top of a 780 high picture, and Tap and
 * Touches flip them for the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Red packets, a level's play and its ends, power and the urge window.</summary>
public class PlayJobTests
{
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
    /// <summary>
    /// _GameTime holds the moment the level ends. Left subtracts now from it, and Expire sets it to
    /// now so the level runs out on the next check.
    /// </summary>
    static readonly FieldInfo GameTime = typeof(GamePlayWindow).GetField("_GameTime", Private);
    /// <summary>
    /// _initLock is set while PicControl loads. Levels waits until it is clear and _Total is above
    /// zero.
    /// </summary>
    static readonly FieldInfo InitLock = typeof(PicControl).GetField("_initLock", Private);
    /// <summary>
    /// picsData is PicControl's queue of loaded levels, which the double-press test counts.
    /// </summary>
    static readonly FieldInfo PicQueue = typeof(PicControl).GetField("picsData", Private);
    /// <summary>
    /// Items posts this code to read what the server saved for the editor login's account.
    /// </summary>
    const string EditorCode = "这里替换成你的测试code";

    /// <summary>Home with the new-player packet taken (gold 8.88) and the levels queued.</summary>
    static MainGameWindow Home(GameRun run)
    {
        var home = run.Home();
        run.Click("GetNextLevelBtn");
        // Levels must be queued before Btn2StartGame; otherwise the start gives the loading tip,
        // as the repeat-level test shows.
        Levels(run);
        return home;
    }

    static void Levels(GameRun run) =>
        run.Until(() => PicControl.Instance._Total > 0 && !(bool)InitLock.GetValue(PicControl.Instance), what: "levels queued");

    /// <summary>Starts a level from home and waits until taps count (0.5 s).</summary>
    static GamePlayWindow Play(GameRun run)
    {
        run.Click("Btn2StartGame");
        var play = run.WaitFor<GamePlayWindow>();
        // The 0.6 s wait covers the 0.5 s before taps count, with 0.1 s to spare.
        run.Wait(0.6);
        return play;
    }

    /// <summary>Taps the picture at the level data's point (x from the left, y from the top).</summary>
    static void Tap(GameRun run, int x, int y)
    {
        // The input's y runs from the bottom, so the point (200, 150) is pressed at (200, 630).
        Input.PressMouse(1, new Vector2(x, 780 - y));
        // The 0.1 s wait lets the press be handled before the next step.
        run.Wait(0.1);
    }

    static void FindLevel1(GameRun run)
    {
        // These are the three differences of level 1, in order. The hint test sees the first at
        // (200, 630), which is (200, 150) measured from the top.
        Tap(run, 200, 150);
        Tap(run, 520, 390);
        Tap(run, 860, 620);
    }

    /// <summary>
    /// Seconds left on the level timer, negative once the end has passed.
    /// </summary>
    static double Left(GamePlayWindow play) => ((DateTime)GameTime.GetValue(play) - DateTime.Now).TotalSeconds;

    static void Expire(GamePlayWindow play) => GameTime.SetValue(play, DateTime.Now);

    /// <summary>
    /// The active children of point1, which are the marks shown on the picture.
    /// </summary>
    static Transform[] Marks(GamePlayWindow play) => Enumerable.Range(0, play.point1.transform.childCount)
        .Select(play.point1.transform.GetChild).Where(t => t.gameObject.activeSelf).ToArray();

    /// <summary>
    /// Posts code as a form field and returns the raw reply, blocking on .Result. An account with
    /// nothing saved gives "{}".
    /// </summary>
    static string Items(string code) => new HttpClient().PostAsync(GameServer.BaseUrl + "/zhaocha/getallitem.do",
        new FormUrlEncodedContent(new Dictionary<string, string> { ["code"] = code })).Result.Content.ReadAsStringAsync().Result;

    [Fact]
    public void NewPlayerRedPacketPaysEightEightyEightByVideo()
    {
        using var run = new GameRun();
        var home = run.Home();
        // The first home opens the packet window with NextRedPag showing.
        Assert.True(run.Open<RedGamLevelWindow>().GetGameObject("NextRedPag").activeSelf);
        run.Click("GetNextLevelBtn");
        // Taking the packet by video logs the video line and adds 8.88 without any clearance
        // window.
        Assert.Contains("显示视频广告", run.Log);
        Assert.Null(run.Open<RedGamLevelWindow>());
        Assert.Null(run.Open<ClearanceWindow>());
        Assert.Equal("8.88元", run.Text(home, "TxtGlod"));
    }

    [Fact]
    public void StartingALevelTakesOnePowerAndShowsPicturesTogglesLabelAndTimer()
    {
        using var run = new GameRun();
        Home(run);
        var play = Play(run);
        // Starting takes one from the full 5, leaving 4.
        Assert.Equal(4, Data.Instance.Power);
        Assert.Same(Data.Instance.Pics.URL1, play.GetImage("playgame1").sprite);
        Assert.Same(Data.Instance.Pics.URL2, play.GetImage("playgame2").sprite);
        string shown = Player.Show();
        // Level 1 has three toggles, Toggle0 to Toggle2, all off. Toggle3 only appears on level 2,
        // as the clearance test shows.
        Assert.Contains("Toggle2: off", shown);
        Assert.DoesNotContain("Toggle3", shown);
        Assert.DoesNotContain(": on", shown);
        Assert.Equal("第1关", run.Text(play, "LevelGameTxt"));
        // The timer starts at 90 s. After the 0.6 s wait it reads 01:29, so it starts with "01:2".
        Assert.StartsWith("01:2", run.Text(play, "time"));
    }

    [Fact]
    public void TapsMarkHitsAndMissesAndFindingAllOpensTheLevelRedPacket()
    {
        using var run = new GameRun();
        Home(run);
        var play = Play(run);
        Tap(run, 200, 150);
        Assert.Contains("Toggle0: on", Player.Show());
        // A hit places one TrueCoin mark under point1 and another under point11.
        Assert.Equal("TrueCoin", Marks(play).Single().name);
        Assert.Equal("TrueCoin", play.point11.transform.GetChild(0).name);
        // The miss at (500, 500) adds a WarnCoin as the UI camera's last child, vibrates and costs
        // 20 s: about 89.4 − 20 = 69.4, which is under 70.
        Tap(run, 500, 500);
        var camera = UIManager.GetCamera().transform;
        Assert.Equal("WarnCoin", camera.GetChild(camera.childCount - 1).name);
        Assert.Contains("Handheld.Vibrate", run.Log);
        Assert.True(Left(play) < 70);
        Tap(run, 520, 390);
        Tap(run, 860, 620);
        // The last difference locks play and opens the level packet in its closed state.
        var packet = run.WaitFor<RedGamLevelWindow>();
        Assert.True(packet.GetGameObject("CloseRedPag").activeSelf);
        Assert.True(play.GameLock);
    }

    [Fact]
    public void HintByVideoMarksTheFirstDifferenceLeftToFind()
    {
        using var run = new GameRun();
        Home(run);
        var play = Play(run);
        // The video hint marks the first unfound difference with a playing animation but leaves
        // levelPoint at 3, since nothing counts as found.
        run.Click("TipsBtn");
        Assert.Contains("显示视频广告", run.Log);
        var mark = Marks(play).Single();
        Assert.True(mark.GetComponent<Animation>().isPlaying);
        Assert.Equal(new Vector2(200, 630), ((RectTransform)mark).anchoredPosition);
        Assert.Equal(3, play.levelPoint.Count);
        // GameLock is released within 0.1 s of the hint.
        run.Wait(0.1);
        Assert.False(play.GameLock);
    }

    [Fact]
    public void BackResumesWithTheTimeKeptOrGoesHome()
    {
        using var run = new GameRun();
        Home(run);
        var play = Play(run);
        double left = Left(play);
        // Back opens TipsOutGameWindow and locks play. The 1.5 s spent there is not taken from the
        // timer: after FalseBtn, the time left is within −0.5 s to +1.1 s of what it was before.
        run.Click("Btnback");
        run.WaitFor<TipsOutGameWindow>();
        Assert.True(play.GameLock);
        run.Wait(1.5);
        run.Click("FalseBtn");
        run.Wait(0.1);
        Assert.False(play.GameLock);
        Assert.InRange(Left(play), left - 0.5, left + 1.1);
        Tap(run, 200, 150);
        Assert.Contains("Toggle0: on", Player.Show());
        run.Click("Btnback");
        // TrueBtn leaves for home. The power taken at the start is not returned, so home shows 4.
        run.Click("TrueBtn");
        Assert.Equal("4", run.Text(run.WaitFor<MainGameWindow>(), "TxtPower"));
        Assert.Null(run.Open<GamePlayWindow>());
    }

    [Fact]
    public void TimeOutOpensTheLoseWindowWithPowerProlongRetryBankAndHome()
    {
        using var run = new GameRun();
        Home(run);
        var play = Play(run);
        Tap(run, 200, 150);
        Expire(play);
        var lose = run.WaitFor<LoserWindow>();
        // BtnPower in the lose window raises power from 4 to 5.
        run.Click("BtnPower");
        Assert.Equal("5", run.Text(lose, "TxtPower"));
        // Prolong resumes the same window with 60 s and keeps the difference already found.
        run.Click("BtnProlong");
        Assert.Same(play, run.WaitFor<GamePlayWindow>());
        Assert.InRange(Left(play), 59, 60);
        run.Wait(0.1);
        Assert.Contains("Toggle0: on", Player.Show());
        Expire(play);
        run.WaitFor<LoserWindow>();
        // Retry restarts with the full 90 s, clears the found marks and takes one power, from 5 to
        // 4.
        run.Click("BtnRefreshGameLevel");
        run.WaitFor<GamePlayWindow>();
        Assert.InRange(Left(play), 89, 90);
        Assert.DoesNotContain(": on", Player.Show());
        Assert.Equal(4, Data.Instance.Power);
        Expire(play);
        run.WaitFor<LoserWindow>();
        // The bank opens from the lose window. Two backs, first from the bank and then from the
        // lose window, lead home.
        run.Click("BtnGlod");
        run.WaitFor<BankWindow>();
        run.Click("Btnback");
        run.Click("Btnback");
        run.WaitFor<MainGameWindow>();
    }

    [Fact]
    public void LevelRedPacketShowsItsRulesAndClosesLateWithAnInterstitial()
    {
        using var run = new GameRun();
        Home(run);
        Play(run);
        FindLevel1(run);
        var packet = run.WaitFor<RedGamLevelWindow>();
        run.Click("ReadBtn");
        Assert.StartsWith("1.每过一定关数会获得赏金", run.Text(run.WaitFor<RedReadWindow>(), "Text"));
        run.Click("CloseBtn");
        Assert.Null(run.Open<RedReadWindow>());
        // Close_CloseBtn appears only after a delay, within 5 s here. Closing through it shows an
        // interstitial and opens clearance without adding gold, which stays at the new-player
        // 8.88.
        Assert.False(packet.GetGameObject("Close_CloseBtn").activeSelf);
        run.Until(() => packet.GetGameObject("Close_CloseBtn").activeSelf, 5, "the close button");
        run.Click("Close_CloseBtn");
        Assert.Contains("显示插屏", run.Log);
        run.WaitFor<ClearanceWindow>();
        Assert.Equal(8.88f, Data.Instance.Glod);
    }

    [Fact]
    public void ClearanceSavesToTheServerWhenLoggedInAndOffersPowerBankShareAndNext()
    {
        using var run = new GameRun();
        Home(run);
        // When logged in, clearance saves the reached level. Items is polled until the account's
        // level value reads "2".
        run.LogIn();
        Play(run);
        FindLevel1(run);
        run.WaitFor<RedGamLevelWindow>();
        // GetRedBtn is pressed without opening the packet first.
        run.Click("GetRedBtn");
        var clear = run.WaitFor<ClearanceWindow>();
        run.Until(() => Items(EditorCode).Contains("\"level\":{\"val\":\"2\""), what: "the level on the server");
        run.Click("Btn2Power");
        Assert.Equal("5", run.Text(clear, "TxtPower"));
        run.Click("CoinImg");
        run.WaitFor<BankWindow>();
        run.Click("Btnback");
        run.Click("Btn2Share");
        run.WaitFor<ShareWindow>();
        run.Click("BG");
        // The next level is 2, which has a fourth difference, Toggle3.
        run.Click("NextGameLevel");
        var play = run.WaitFor<GamePlayWindow>();
        Assert.Equal("第2关", run.Text(play, "LevelGameTxt"));
        Assert.Contains("Toggle3: off", Player.Show());
    }

    [Fact]
    public void PowerByVideoStopsAtFiveAndOneComesBackAfterTheLock()
    {
        using var run = new GameRun();
        var home = Home(run);
        // At 5, BtnPower tips that power is full and stays at 5. At 3, it gives one and the label
        // reads 4.
        run.Click("BtnPower");
        run.SeesTip("体力已满");
        Assert.Equal(5, Data.Instance.Power);
        Data.Instance.Power = 3;
        run.Click("BtnPower");
        Assert.Equal("4", run.Text(home, "TxtPower"));
        // Reaching 0 starts the refill lock, and 0.3 s adds nothing. Moving powertime one second
        // into the past makes the next check add one and release LockPowerAdd.
        Data.Instance.Power = 0;
        run.Wait(0.3);
        Assert.Equal(0, Data.Instance.Power);
        typeof(Data).GetField("powertime", Private).SetValue(Data.Instance, DateTime.Now.AddSeconds(-1));
        run.Until(() => Data.Instance.Power == 1, what: "power back");
        Assert.False(Data.Instance.LockPowerAdd);
        Assert.Equal("1", run.Text(home, "TxtPower"));
    }

    [Fact]
    public void PowerAtZeroComesBackOnceAcrossRestarts()
    {
        string path;
        using (var run = new GameRun())
        {
            Home(run);
            // Dropping to 0 saves the lock with a refill time 10 minutes ahead, so the saved time
            // is 9.9 to 10 minutes away.
            Data.Instance.Power = 0;
            var saved = Data.Instance.ReadLoadData(out _);
            Assert.True(saved.isLock);
            Assert.InRange((saved.powerTime - DateTime.Now).TotalMinutes, 9.9, 10);
            // The refill time is moved into the past and saved, so the next start is owed one
            // power.
            typeof(Data).GetField("powertime", Private).SetValue(Data.Instance, DateTime.Now.AddSeconds(-1));
            Data.Instance.SaveLocal();
            path = run.DataPath;
        }
        using (var run = new GameRun(dataPath: path))
        {
            run.Home();
            run.Until(() => Data.Instance.Power == 1, what: "power back after the restart");
        }
        // The third start finds the refill already spent and stays at 1 after 0.3 s.
        using var again = new GameRun(dataPath: path);
        again.Home();
        again.Wait(0.3);
        Assert.Equal(1, Data.Instance.Power);
    }

    [Fact]
    public void WithoutPowerThePowerWindowGivesOneByVideoAndPlays()
    {
        using var run = new GameRun();
        Home(run);
        Data.Instance.Power = 0;
        run.Click("Btn2StartGame");
        Assert.Equal("体力不足，观看视频可获得1点体力", run.Text(run.WaitFor<PowerPopWindow>(), "Text"));
        Assert.Null(run.Open<GamePlayWindow>());
        run.Click("CloseBtn");
        Assert.Null(run.Open<PowerPopWindow>());
        run.Click("Btn2StartGame");
        // Button gives one power by video, and the start spends it at once, so Power ends at 0.
        run.Click("Button");
        run.WaitFor<GamePlayWindow>();
        Assert.Null(run.Open<PowerPopWindow>());
        Assert.Equal(0, Data.Instance.Power);
    }

    [Fact]
    public void AllLevelsDoneOpensTheUrgeWindowAndReplayRepeatsFromTheFirst()
    {
        using var run = new GameRun();
        Home(run);
        // With gameLevel at 4, past the last level, the start opens the urge window showing 第4关
        // and takes no power, which stays at 5.
        Data.Instance.gameLevel = 4;
        run.Click("Btn2StartGame");
        Assert.Equal("第4关", run.Text(run.WaitFor<UrgeWindow>(), "LevelGameTxt"));
        Assert.Equal(5, Data.Instance.Power);
        run.Click("UrgeBtn");
        run.SeesTip("已提交催更，敬请期待新关卡");
        // ReplayBtn returns home with repeatlevel 1 while gameLevel stays 4. After the levels
        // queue again, play starts at level 1.
        run.Click("ReplayBtn");
        run.WaitFor<MainGameWindow>();
        Assert.Equal((4, 1), (Data.Instance.gameLevel, Data.Instance.repeatlevel));
        Levels(run);
        Assert.Equal("第1关", run.Text(Play(run), "LevelGameTxt"));
    }

    [Fact]
    public void HitsCountWithinTheRadiusAndMissesCostTwentySeconds()
    {
        using var run = new GameRun();
        Home(run);
        var play = Play(run);
        double left = Left(play);
        // (241, 150) is 41 px from the difference at (200, 150) and misses, costing 20 s. (239,
        // 150) is 39 px away and hits, so the hit radius lies between 39 and 41 px.
        Tap(run, 241, 150);
        Assert.InRange(Left(play), left - 20.5, left - 20);
        Assert.DoesNotContain(": on", Player.Show());
        Tap(run, 239, 150);
        Assert.Contains("Toggle0: on", Player.Show());
        // Tapping a found difference again costs nothing. (500, −300) lies off the picture and
        // still misses, so 40 s are lost in all, with two vibrations, and two differences remain.
        Tap(run, 239, 150);
        Tap(run, 500, -300);
        Assert.InRange(Left(play), left - 41, left - 40);
        Assert.Equal(2, play.levelPoint.Count);
        Assert.Equal(2, run.Log.Count(l => l == "Handheld.Vibrate"));
        // Two fingers, the first lifts: the one left is followed and its release taps, the lifted
        // one taps nowhere.
        left = Left(play);
        // Finger 0 ends off the picture but costs no time. Finger 1's release at (860, 620) finds
        // the third difference, and Touches() with no fingers then ends the input.
        Touches((0, 500, -300, TouchPhase.Began), (1, 860, 620, TouchPhase.Began));
        Touches((0, 500, -300, TouchPhase.Ended), (1, 860, 620, TouchPhase.Stationary));
        Touches((1, 860, 620, TouchPhase.Stationary));
        Touches((1, 860, 620, TouchPhase.Ended));
        Touches();
        Assert.InRange(Left(play), left - 0.5, left);
        Assert.Equal(1, play.levelPoint.Count);
    }

    /// <summary>One frame with these fingers on the picture (x from the left, y from the top).</summary>
    static void Touches(params (int id, int x, int y, TouchPhase phase)[] fingers)
    {
        // Flips y as Tap does, then runs exactly one frame with these touches.
        Input.touches = fingers.Select(f => new Touch { fingerId = f.id, position = new Vector2(f.x, 780 - f.y), phase = f.phase }).ToArray();
        Engine.Frame();
    }

    [Fact]
    public void TimeRunningOutOpensTheLoseWindowOnce()
    {
        using var run = new GameRun();
        Home(run);
        var play = Play(run);
        // Four misses cost 80 s from about 89.4, leaving about 9. The fifth miss runs the timer
        // out.
        for (int i = 0; i < 4; i++) Tap(run, 500, 500);
        Assert.InRange(Left(play), 8, 10);
        Assert.Null(run.Open<LoserWindow>());
        int banners = run.Log.Count(l => l == "显示横幅广告");
        Tap(run, 500, 500);
        run.WaitFor<LoserWindow>();
        run.Wait(0.5);
        // Only one more banner is logged in the 0.5 s after the lose window opens, so the loss is
        // handled once. isGotoLock stays set.
        Assert.Equal(banners + 1, run.Log.Count(l => l == "显示横幅广告"));
        Assert.True(play.isGotoLock);
    }

    [Fact]
    public void HintIsUsedOnceALevel()
    {
        using var run = new GameRun();
        Home(run);
        var play = Play(run);
        var effect = play.GetButton("TipsBtn").GetComponent<Coffee.UIExtensions.UIEffect>();
        // effectFactor is 0 while the hint is unused and 1 after use. A second press adds no mark.
        Assert.Equal(0, effect.effectFactor);
        run.Click("TipsBtn");
        run.Click("TipsBtn");
        Assert.Single(Marks(play));
        Assert.Equal(1, effect.effectFactor);
        Tap(run, 200, 150);
        Assert.Contains("Toggle0: on", Player.Show());
        // Finding the hinted difference stops its animation.
        Assert.False(Marks(play).Single().GetComponent<Animation>().isPlaying);
        run.Click("Btnback");
        run.Click("TrueBtn");
        // Starting the level again resets the hint: no marks, factor 0, and the hint works once
        // more.
        Play(run);
        Assert.Empty(Marks(play));
        Assert.Equal(0, effect.effectFactor);
        run.Click("TipsBtn");
        Assert.True(Marks(play).Single().GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void LevelRedPacketAddsItsTableRewardToGoldAndTopsUpPower()
    {
        using var run = new GameRun();
        Home(run);
        Play(run);
        FindLevel1(run);
        var packet = run.WaitFor<RedGamLevelWindow>();
        // With power at 0, opening the packet also tops power up to 1.
        Data.Instance.Power = 0;
        // The reward is the table value for redpagNum in hundredths; a value of 150 gives 1.5.
        // TxtRed prints it in float's default format, and allCoin prints the gold with two
        // decimals.
        float gold = Data.Instance.Glod, reward = DataSys.GetRedInt(Data.Instance.redpagNum) / 100f;
        run.Click("OpenRedPagBtn");
        Assert.Equal(gold + reward, Data.Instance.Glod);
        Assert.Equal(1, Data.Instance.Power);
        Assert.True(packet.GetGameObject("OpenRedPag").activeSelf);
        Assert.Equal("本关获得" + reward + "元", run.Text(packet, "TxtRed"));
        Assert.Equal(Data.Instance.Glod.ToString("f2"), run.Text(packet, "allCoin"));
        run.Click("GetRedBtn");
        run.WaitFor<ClearanceWindow>();
    }

    [Fact]
    public void ClearanceRaisesTheLevelAndSavesItLocallyForTheNextStart()
    {
        string path;
        using (var run = new GameRun())
        {
            Home(run);
            // This flag is cleared after home. With it clear, finding all differences goes
            // straight to clearance with no packet.
            PlayStutes.isLockLevelRedPag = false;
            Play(run);
            FindLevel1(run);
            run.WaitFor<ClearanceWindow>();
            Assert.Null(run.Open<RedGamLevelWindow>());
            Assert.Equal(2, Data.Instance.ReadLoadData(out _).gameLevel);
            // Without a login nothing goes to the server: the editor account's items stay "{}"
            // while the local save already holds level 2.
            Assert.Equal("{}", Items(EditorCode));
            run.Click("Btnback");
            run.WaitFor<MainGameWindow>();
            path = run.DataPath;
        }
        using var again = new GameRun(dataPath: path);
        again.Home();
        Assert.Equal(2, Data.Instance.gameLevel);
    }

    [Fact]
    public void PressingPlayTwiceWhileALevelLoadsAsksForItOnce()
    {
        using var run = new GameRun();
        Home(run);
        // The three ReadPic calls run while the network reads as unreachable. Once it is reachable
        // again, two quick starts must leave exactly one level in the queue 0.5 s after it
        // arrives.
        Application.internetReachability = NetworkReachability.NotReachable;
        for (int i = 0; i < 3; i++) PicControl.Instance.ReadPic();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        var queue = (Queue<LocalPic>)PicQueue.GetValue(PicControl.Instance);
        run.Click("Btn2StartGame");
        run.Click("Btn2StartGame");
        run.Until(() => queue.Count > 0, what: "the level");
        run.Wait(0.5);
        Assert.Equal(1, queue.Count);
    }

    [Fact]
    public void RepeatLevelsPastTheLastOneRunOutToTheUrgeWindow()
    {
        using var run = new GameRun();
        // Before the total is loaded the repeat level is kept.
        run.Home();
        Data.Instance.repeatlevel = 2;
        run.Click("Btn2StartGame");
        // Without Levels(run) the total is not loaded yet, so the start gives the loading tip and
        // leaves repeatlevel at 2.
        run.SeesTip("数据加载中，请稍候");
        Assert.Equal(2, Data.Instance.repeatlevel);
        Home(run);
        Data.Instance.gameLevel = 4;
        Data.Instance.repeatlevel = 3;
        // While repeatlevel is set, GameLevel gives it (3) rather than gameLevel (4).
        Assert.Equal(3, Data.Instance.GameLevel);
        // Opening clearance moves repeatlevel from 3 to 4. Level 4 is past the last one, so
        // NextGameLevel opens the urge window, resets repeatlevel to 0 and takes no power.
        UIManager.OpenUIWindow<ClearanceWindow>();
        Assert.Equal((4, 4), (Data.Instance.gameLevel, Data.Instance.repeatlevel));
        run.Click("NextGameLevel");
        run.WaitFor<UrgeWindow>();
        Assert.Equal(0, Data.Instance.repeatlevel);
        Assert.Equal(5, Data.Instance.Power);
    }
}
