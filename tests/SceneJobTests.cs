/*
 * Drives windows and components through GameRun: tests click objects by name, read their texts,
 * and poll conditions with Until, naming what they wait for. Login, WeChat login, cash info and
 * saved data are answered by the server behind GameRun. Its agreement texts are also kept under
 * data beside the test binary, so window text can be compared with them. The native tests
 * subscribe to static DKListener events and check the order in which they fire.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The login window, native callbacks, scene components, public calls.</summary>
public class SceneJobTests
{
    /// <summary>
    /// Trailing whitespace is trimmed so that a final newline in the file does not fail the
    /// comparison.
    /// </summary>
    static string ServerText(string file) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)).TrimEnd();

    [Fact]
    public void LoginWindowShowsTheTextsAsksConsentLogsInAndLetsAGuestHome()
    {
        using var run = new GameRun();
        run.Home();
        UIManager.OpenUIWindow<LoadWndWindow>();
        run.Click("BtnTxtYHXY");
        // The same YHXYWindow instance is checked again after the privacy button, so one window
        // shows both texts in turn.
        var texts = run.WaitFor<YHXYWindow>();
        Assert.Equal("用户协议", run.Text(texts, "TopTxt"));
        run.Until(() => run.Text(texts, "Txt") == ServerText("useragreement.txt"), what: "the agreement");
        run.Click("CloseBtn");
        run.Click("BtnTxtYSZC");
        Assert.Equal("隐私政策", run.Text(texts, "TopTxt"));
        run.Until(() => run.Text(texts, "Txt") == ServerText("privacypolicy.txt"), what: "the privacy policy");
        run.Click("CloseBtn");
        // Without consent, LoadBtn only shows a tip and leaves the game offline.
        run.Click("LoadBtn");
        run.SeesTip("未同意协议");
        Assert.False(PlayStutes.isOnline);
        // Ticking the agreement is seen at once.
        run.Click("LognTg");
        Assert.Equal(1, PlayerPrefs.GetInt("isread"));
        run.Click("LoadBtn");
        // The login completes asynchronously, and the nickname comes from the server's user info.
        run.Until(() => PlayStutes.isOnline, what: "the login");
        Assert.Equal("测试玩家", NetSys.Instance.userInfo.nickname);
        run.Click("BtnYKDL");
        Assert.NotNull(run.Open<MainGameWindow>());
        Assert.Null(run.Open<LoadWndWindow>());
    }

    /// <summary>Every event of DKListener, in the order they are raised.</summary>
    static List<string> ListenToNative()
    {
        // Each handler records a name, with the video code or the payment way and order appended,
        // so one list shows both the order and the arguments.
        var heard = new List<string>();
        DKListener.BannerReceivedEvent += () => heard.Add("banner");
        DKListener.BannerCloseButtonClickEvent += () => heard.Add("close");
        DKListener.NativeReceivedEvent += () => heard.Add("native");
        DKListener.SharedEvent += () => heard.Add("shared");
        DKListener.VideoAdsReadyEvent += () => heard.Add("ready");
        DKListener.VideoAdsCompletedEvent += code => heard.Add("video" + code);
        DKListener.IAPEvent += (way, order) => heard.Add("paid" + way + "," + order);
        return heard;
    }

    [Fact]
    public void NativeCallbacksRaiseTheListenersEvents()
    {
        using var run = new GameRun(start: false);
        var heard = ListenToNative();
        // OnPurchased("3,77") is raised as way 3 and order 77. The arguments of OnShare and
        // OnVideoAdsReady are not passed on.
        var native = new GameObject("DKUnityToIOSFunction").AddComponent<DKUnityToIOSFunction>();
        native.OnBannerReceivedAd();
        native.OnBannerCloseButtonClick();
        native.OnNativeReceivedAd();
        native.OnShare("1");
        native.OnVideoAdsReady("1");
        native.OnVideoAdsCompleted("2");
        native.OnPurchased("3,77");
        Assert.Equal(new[] { "banner", "close", "native", "shared", "ready", "video2", "paid3,77" }, heard);
    }

    [Fact]
    public void NativeWeChatLoginAsksTheServerForTheUserId()
    {
        using var run = new GameRun(start: false);
        var results = new List<string>();
        DKWeChatListener.WeChatLoginEvent += (ok, result) => results.Add(ok + " " + result);
        var native = new GameObject("DKUnityWeChatFunction").AddComponent<DKUnityWeChatFunction>();
        foreach (var code in new[] { "测试code2", "新玩家code", "" })
        {
            // The count is taken before each call, so the wait ends only on that call's result.
            // The known codes yield ids 10002 and 10003, and the empty code is refused.
            int count = results.Count;
            native.OnWeChatLogin(code);
            run.Until(() => results.Count > count, what: "the login of " + code);
        }
        Assert.Equal(new[] { "True 10002", "True 10003", "False 非法请求！" }, results);
    }

    static string Shown()
    {
        // Adds one new object to each list, state twice, and runs a frame. An item reads 1 only if
        // it is active with a positive x scale, so deactivation and zero scale both count as
        // hidden.
        var mono = new GameObject("Panel").AddComponent<LanguageMono>();
        var items = new[] { mono.ChineseUI, mono.ChineseNoversion, mono.MoneyObject, mono.GameRedLock, mono.RedPagLock, mono.state, mono.state }
            .Select(list => { var item = new GameObject("Item"); list.Add(item); return item; }).ToList();
        Engine.Frame();
        return string.Concat(items.Select(g => g.activeSelf && g.transform.localScale.x > 0 ? '1' : '0'));
    }

    [Fact]
    public void LanguageMonoHidesItsListsByLanguageAndSwitches()
    {
        using (var run = new GameRun())
        {
            // The server's switches: version, both red packets; WeChat available.
            run.Home();
            // With every switch on in Chinese, all items show except the second one in state.
            Assert.Equal("1111110", Shown());
        }
        // The variable puts the next GameRun in English, where only the second state item shows.
        // It is cleared in finally so that later tests do not inherit it.
        Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "English");
        try
        {
            using var run = new GameRun(start: false);
            Assert.Equal("0000001", Shown());
        }
        finally { Environment.SetEnvironmentVariable("UNITY_LANGUAGE", null); }
    }

    [Fact]
    public void ButtonWithTheClickComponentPlaysTheClickSound()
    {
        using var run = new GameRun();
        // With the component added at run time, the click still opens its window and also starts
        // exactly one sound, found through MusicMgr's private list.
        run.Home().GetGameObject("Btn2Readme").AddComponent<SoundButtonClickComponent>();
        run.Click("Btn2Readme");
        Assert.NotNull(run.Open<ReadMeWindow>());
        var sounds = (List<AudioSource>)typeof(MusicMgr).GetField("_soundList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MusicMgr.Instance);
        var sound = Assert.Single(sounds);
        Assert.True(sound.isPlaying);
        Assert.Equal(("SOUND_MUSIC", "Music/Sound/OnclickButton"), (sound.name, sound.clip.name));
    }

    [Fact]
    public void MarkerGoesBackToThePoolOnDestoryAndAfterItsFixedSteps()
    {
        using var run = new GameRun(start: false);
        // No prefabs ship: the miss marker's prefab is given the component it would carry.
        var prefab = ResourceManager.Load<GameObject>("WarnCoin");
        prefab.AddComponent<MonoDestory>();
        var marker = GameObjectManager.CreateGameObjectByPool(prefab);
        // The Destory event returns the marker to the pool at once, and the next request reuses
        // that same object.
        GlobalEvent.DispatchEvent("Destory");
        Assert.False(marker.activeSelf);
        Assert.Same(marker, GameObjectManager.CreateGameObjectByPool(prefab));
        // Left alone, the reused marker releases itself after 3.6 to 3.7 seconds of fixed time.
        float start = Time.fixedTime;
        run.Until(() => !marker.activeSelf, 6, "the release");
        Assert.InRange(Time.fixedTime - start, 3.6, 3.7);
    }

    class Effect : PostEffectsBase
    {
        public Material Check(Shader shader, Material material) => CheckShaderAndCreateMaterial(shader, material);
    }

    [Fact]
    public void PostEffectKeepsAMaterialOfItsShaderAndMakesOneOtherwise()
    {
        using var run = new GameRun(start: false);
        var effect = new GameObject("Camera").AddComponent<Effect>();
        var shader = new Shader();
        // A null shader gives no material. Otherwise a new DontSave material is made, unless the
        // given one already uses the same shader, in which case it is returned as is.
        Assert.Null(effect.Check(null, null));
        var made = effect.Check(shader, null);
        Assert.Equal((shader, HideFlags.DontSave), (made.shader, made.hideFlags));
        Assert.Same(made, effect.Check(shader, made));
        Assert.NotSame(made, effect.Check(new Shader(), made));
    }

    [Fact]
    public void OffPhoneCallsLogAndCallTheirListenersAtOnce()
    {
        using var run = new GameRun(start: false);
        var heard = ListenToNative();
        // Away from a phone, these calls raise their events at once and in call order; Show
        // reports code 0.
        DKCommonUtils.Share(0.5f, 0.5f, "找不同", true);
        DKAdUtils.BannerLoad(true, 0);
        DKVideoAds.Load();
        DKVideoAds.Show();
        DKNativeAds.Load(750);
        Assert.Equal(new[] { "shared", "banner", "ready", "video0", "native" }, heard);
        Assert.True(DKCommonUtils.Rate());
        Assert.Equal(Application.version, DKCommonUtils.GetAppVersion());
        // Notifications are only logged, and the test checks them as the last three log lines.
        DKCommonUtils.ScheduleLocalNotification("每日登录");
        DKCommonUtils.ScheduleLocalNotificationOnce("power", "体力已恢复", 600);
        DKCommonUtils.cancelLocalNotification("power");
        Assert.Equal(new[] { "注册定期推送，内容：每日登录", "注册一次性推送，标示：power，等待：600秒，内容：体力已恢复", "取消一次性推送，标示：power" }, run.Log.TakeLast(3));
        string text = "{\"gameLevel\":7,\"name\":\"玩家\"}";
        Assert.NotEqual(text, DKCommonUtils.Encrypt(text));
        Assert.Equal(text, DKCommonUtils.Decrypt(DKCommonUtils.Encrypt(text)));
    }

    [Fact]
    public void CashInfoAndSavedDataComeBackFromTheServer()
    {
        using var run = new GameRun();
        run.Home();
        PlayerStatusChange.Instance.InOnline();
        run.Until(() => PlayStutes.isOnline, what: "the login");
        // Cash info needs a finished login first. The ratio arrives as text and the amounts as
        // ints.
        LoadCoinCashInfo info = null;
        NetSys.Instance.DmdCashInfo(i => info = i);
        run.Until(() => info != null, what: "the cash info");
        Assert.Equal("100", info.coincashratio);
        Assert.Equal(new[] { 10, 50, 100, 500, 1000 }, info.list);
        // Stored values come back as text, which the save reads only into its time fields.
        NetSys.Instance.SaveData("{\"time\":\"2099-01-02 03:04:05\"}");
        // The wait gives the save time to finish before the data is read back.
        run.Wait(1);
        PlayerStatusChange.Instance.GetPlayerNetData();
        run.Until(() => Data.Instance.SaveTime == new DateTime(2099, 1, 2, 3, 4, 5), what: "the saved data");
    }
}
