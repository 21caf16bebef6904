// Starts the stand-in server and the Player's scene in the test process, steps the frame loop
// and collects the log; a test fails on any exception logged while it ran.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
    readonly WebApplication server;
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    public readonly List<string> Log = new List<string>();
    readonly List<string> exceptions = new List<string>();

    /// <summary>A fresh game: its own save folder and server; started unless asked not to.</summary>
    public GameRun(bool start = true, bool network = true, string dataPath = null)
    {
        if (dataPath != null) DataPath = dataPath;
        server = GameServer.Start(Path.Combine(AppContext.BaseDirectory, "data"), 0);
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", $"game-server.example={GameServer.BaseUrl};levels.example={GameServer.BaseUrl}");
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("UNITY_NETWORK", network ? null : "off");
        ResetStatics();
        Engine.Reset();
        Application.logMessageReceived += OnLog;
        if (start) Player.BuildScene();
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        Log.Add(condition);
        if (type == LogType.Exception) exceptions.Add(condition + "\n" + stackTrace);
    }

    /// <summary>Game statics that a new scene would not reset by itself.</summary>
    static void ResetStatics()
    {
        PlayStutes.isOnline = false; PlayStutes.isOffLine = true; PlayStutes.isVersion = false; PlayStutes.isChinese = true;
        PlayStutes.isWeChat = false; PlayStutes.isLockLevelRedPag = false; PlayStutes.isLockInviteRedPag = false;
        DataSys.list_data = null;
        ADEventControl.isShowNativeAds = ADEventControl.isCanShow = false;
        foreach (var type in new[] { typeof(DKListener), typeof(DKWeChatListener) })
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
                f.SetValue(null, null);
    }

    /// <summary>Steps frames until the condition holds; fails after the given seconds.</summary>
    public void Until(Func<bool> condition, double seconds = 10, string what = null)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out waiting for " + (what ?? "the condition") + "\nlog:\n" + string.Join("\n", Log.TakeLast(30)));
            Engine.Frame();
            System.Threading.Thread.Sleep(5);
        }
    }

    public void Wait(double seconds) => Player.Wait(seconds);

    public T Open<T>() where T : UIWindowBase => UIManager.GetUI<T>();

    public T WaitFor<T>(double seconds = 10) where T : UIWindowBase
    {
        Until(() => Open<T>() != null, seconds, typeof(T).Name);
        return Open<T>();
    }

    /// <summary>Starts and waits for the home window.</summary>
    public MainGameWindow Home() => WaitFor<MainGameWindow>();

    /// <summary>Logs in from home through the settings window (the editor's WeChat login).</summary>
    public void LogIn()
    {
        Home();
        Click("SetBtn");
        Click("OutOnlieBtn");
        Until(() => PlayStutes.isOnline, what: "login");
    }

    /// <summary>Clicks as the Player does: a frame runs after each command.</summary>
    public void Click(string path)
    {
        Assert.True(Player.Click(path), "no " + path + " in the open windows:\n" + Player.Show());
        Engine.Frame();
    }

    public string Text(UIWindowBase window, string name) => window.GetText(name).text;

    /// <summary>Waits until an open tip shows the text.</summary>
    public void SeesTip(string text) =>
        Until(() => UIManager.OpenWindows.OfType<TipsWindow>().Any(t => Text(t, "TipsTxt") == text), what: "the tip " + text);

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Reset();
        server.StopAsync().Wait();
        Assert.True(exceptions.Count == 0, "exceptions logged:\n" + string.Join("\n", exceptions));
    }
}
