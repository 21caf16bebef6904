/*
 * Runs the game's start with and without a network, and checks that it reaches the home window
 * with its default state.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The start, online and offline.</summary>
public class StartTests
{
    [Fact]
    public void FirstRunOpensTheSplashReadsTheSwitchesAndShowsHome()
    {
        using var run = new GameRun();
        run.WaitFor<NetLongdingStartWindow>();
        var home = run.Home();
        Assert.True(PlayStutes.isVersion && PlayStutes.isLockLevelRedPag && PlayStutes.isLockInviteRedPag);
        Assert.True(MusicMgr.Instance.Bk_Music_IsOpen && MusicMgr.Instance.Vibrate);
        Assert.True(File.Exists(Path.Combine(run.DataPath, "PlayerPrefs.json")));
        // PicControl's level queue is private, so it is read by reflection and polled until it
        // holds three entries.
        var queue = typeof(PicControl).GetField("picsData", BindingFlags.Instance | BindingFlags.NonPublic);
        run.Until(() => ((System.Collections.ICollection)queue.GetValue(PicControl.Instance)).Count == 3, what: "three levels queued");
        Assert.Equal(3, PicControl.Instance._Total);
        // A first run starts at level 1, red-packet level 1 and full power, with gold shown to two
        // decimals.
        Assert.Equal((1, 1, 5), (Data.Instance.GameLevel, Data.Instance.Redpaglevel, Data.Instance.Power));
        Assert.Equal("5", run.Text(home, "TxtPower"));
        Assert.Equal("0.00元", run.Text(home, "TxtGlod"));
        Assert.Null(run.Open<NetLongdingStartWindow>());
    }

    [Fact]
    public void WithoutNetworkTheNetworkWindowWaitsThenTheStartGoesOn()
    {
        using var run = new GameRun(network: false);
        // Without a network the start holds at the network window. Once reachability is set, it
        // goes on to home and the window closes.
        run.WaitFor<NetDeteCXWindow>();
        run.Wait(0.5);
        Assert.Null(run.Open<MainGameWindow>());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        run.Home();
        Assert.Null(run.Open<NetDeteCXWindow>());
    }
}
