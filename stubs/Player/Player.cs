// The example host: does the part Unity's player does for the game's scene. It makes the scene's
// objects (the ApplicationManager entering "GameStatus2", the TouchSys object), runs the frame
// loop, prints every log line and reads typed commands from its input:
//   click NAME | type NAME TEXT | tap X Y | wait SECONDS | show | network on|off | quit
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>Makes the scene's objects, as the scene file would.</summary>
    public static void BuildScene()
    {
        var app = new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
        app.m_Status = "GameStatus2";
        new GameObject("TouchSys").AddComponent<TouchSys>();
    }

    /// <summary>Runs frames for the given seconds of real time.</summary>
    public static void Wait(double seconds)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        do { Engine.Frame(); Thread.Sleep(15); } while (DateTime.Now < end);
    }

    /// <summary>The topmost open window's shown object (active in the hierarchy, as a finger can
    /// reach only what is shown) at this path that has component T, or null.</summary>
    public static T Find<T>(string path) where T : Component =>
        UIManager.OpenWindows.Reverse().Select(w => w.transform.FindDeep(path))
            .Where(t => t != null && t.gameObject.activeInHierarchy && t.gameObject.GetExisting(typeof(T)) != null)
            .Select(t => (T)t.gameObject.GetExisting(typeof(T))).FirstOrDefault();

    /// <summary>Presses a shown Button, or switches a shown Toggle; false when no open window holds one.</summary>
    public static bool Click(string path)
    {
        var button = Find<Button>(path);
        var toggle = button == null ? Find<Toggle>(path) : null;
        if (button == null && toggle == null) return false;
        Engine.Safe(() => { if (button != null) button.onClick.Invoke(); else toggle.isOn = !toggle.isOn; });
        return true;
    }

    /// <summary>The open windows, topmost last, with each active Text and Toggle.</summary>
    public static string Show()
    {
        var lines = new System.Collections.Generic.List<string>();
        foreach (var window in UIManager.OpenWindows)
        {
            lines.Add("[" + window.name + "]");
            foreach (var go in window.gameObject.Hierarchy().Where(g => g.activeInHierarchy))
            {
                if (go.GetExisting(typeof(Text)) is Text text) lines.Add("  " + go.name + ": " + text.text.Replace("\n", "\\n"));
                if (go.GetExisting(typeof(Toggle)) is Toggle toggle) lines.Add("  " + go.name + ": " + (toggle.isOn ? "on" : "off"));
            }
        }
        return string.Join("\n", lines);
    }

    static void Main()
    {
        Application.logMessageReceived += (condition, stackTrace, type) =>
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition + (type == LogType.Exception ? "\n" + stackTrace : ""));
        var commands = new BlockingCollection<string>();
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) commands.Add(line); commands.CompleteAdding(); }) { IsBackground = true }.Start();
        BuildScene();
        Engine.SceneSetup = BuildScene;
        while (true)
        {
            Engine.Frame();
            if (!commands.TryTake(out var line, 15))
            {
                if (commands.IsCompleted) return;
                continue;
            }
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            switch (parts[0])
            {
                case "click" when parts.Length > 1:
                    if (!Click(string.Join(" ", parts.Skip(1)))) Console.WriteLine("no such button or toggle in the open windows");
                    break;
                case "type" when parts.Length > 1:
                    var field = Find<InputField>(parts[1]);
                    if (field == null) Console.WriteLine("no such input field in the open windows");
                    else Engine.Safe(() => field.text = parts.Length > 2 ? parts[2] : "");
                    break;
                case "tap" when parts.Length > 2:
                    var xy = (parts[1] + " " + parts[2]).Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    Input.PressMouse(1, new Vector2(xy[0], xy[1]));
                    break;
                case "wait" when parts.Length > 1:
                    Wait(double.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.WriteLine(Show());
                    break;
                case "network" when parts.Length > 1:
                    Application.internetReachability = parts[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("commands: click NAME | type NAME TEXT | tap X Y | wait SECONDS | show | network on|off | quit");
                    break;
            }
        }
    }
}
