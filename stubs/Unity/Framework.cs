// Replacement for the UI framework the game is built on (windows, events, timers, animations,
// resources, pools, language tables, application status), written from its callers in src/.
// The game's own part of UIWindowBase and UIManager lives in src/ as partial classes.
// No scenes or prefabs ship, so look-ups are lenient as in Engine.cs: a window's GetX makes a
// missing object as a blank child, and each asset asked for is a blank placeholder of its type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIManager keeps windows in lists: OpenUIWindow gets one from Make (a closed one from the hidden
/// list, else a new one under the root, its type read from Resources/UIWindows.txt with unlisted
/// names as PopUp), records it in openOrder, s_UIs and, for a PopUp, the popup stack, then calls
/// OnOpen and EnterAnim. CloseUIWindow's ExitAnim callback undoes that record, calls OnClose,
/// removes the window's event listeners and moves it back to hidden. GlobalEvent ignores a
/// duplicate handler per key and removes a one-shot handler before calling it. ApplicationManager
/// calls UIManager.Init before entering the status whose class name is in m_Status.
/// </summary>
public enum UIType { Normal, PopUp }

public delegate void UICallBack(UIWindowBase window, params object[] objs);
public delegate void UIAnimCallBack(UIWindowBase window, UICallBack callBack, params object[] objs);

public partial class UIWindowBase : MonoBehaviour
{
    public GameObject m_uiRoot;
    public GameObject m_bgMask;
    public UIType m_UIType;
    readonly List<(Enum, EventHandle)> listeners = new List<(Enum, EventHandle)>();

    public virtual void OnInit() { }
    public virtual void OnOpen() { }
    public virtual void OnClose() { }
    public virtual void OnRefresh() { }

    public virtual IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        animComplete?.Invoke(this, callBack, objs);
        yield break;
    }

    public virtual IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        animComplete?.Invoke(this, callBack, objs);
        yield break;
    }

    public virtual void CloseThisWindow(bool isPlayAnim = true) => UIManager.CloseUIWindow(this, isPlayAnim);
    /// <summary>The form a button's listener takes.</summary>
    public void CloseThisWindow() => UIManager.CloseUIWindow(this);

    /// <summary>The event refreshes the window (OnRefresh) until it closes.</summary>
    public void AddEventListener(Enum key)
    {
        EventHandle handle = objs => OnRefresh();
        listeners.Add((key, handle));
        GlobalEvent.AddEvent(key, handle);
    }

    internal void RemoveAllListeners()
    {
        foreach (var (key, handle) in listeners) GlobalEvent.RemoveEvent(key, handle);
        listeners.Clear();
    }

    /// <summary>The named object anywhere in the window; a missing one is made blank (lenient).</summary>
    public GameObject GetGameObject(string name) => (transform.FindDeep(name) ?? transform.Find(name)).gameObject;
    public RectTransform GetRectTransform(string name) => (RectTransform)GetGameObject(name).transform;
    public Button GetButton(string name) => GetGameObject(name).GetComponent<Button>();
    public Text GetText(string name) => GetGameObject(name).GetComponent<Text>();
    public Image GetImage(string name) => GetGameObject(name).GetComponent<Image>();
    public Toggle GetToggle(string name) => GetGameObject(name).GetComponent<Toggle>();
    public InputField GetInputField(string name) => GetGameObject(name).GetComponent<InputField>();
    public Slider GetSlider(string name) => GetGameObject(name).GetComponent<Slider>();
    public Vector3 GetPosition(string name, bool islocal) =>
        islocal ? GetGameObject(name).transform.localPosition : GetGameObject(name).transform.position;
}

public class UIStackManager
{
    /// <summary>The open PopUp windows, oldest first.</summary>
    public List<UIWindowBase> m_popupStack = new List<UIWindowBase>();
}

public static partial class UIManager
{
    public static Dictionary<string, List<UIWindowBase>> s_UIs = new Dictionary<string, List<UIWindowBase>>();
    public static UIStackManager UIStackManager = new UIStackManager();
    static readonly List<UIWindowBase> hidden = new List<UIWindowBase>();
    static readonly List<UIWindowBase> openOrder = new List<UIWindowBase>();
    static Dictionary<string, UIType> types;
    static GameObject root;
    static Camera camera;

    /// <summary>The open windows, Normal ones under PopUps, topmost last.</summary>
    public static IEnumerable<UIWindowBase> OpenWindows =>
        openOrder.Where(w => w.m_UIType == UIType.Normal).Concat(openOrder.Where(w => w.m_UIType != UIType.Normal)).ToList();

    /// <summary>Makes the UI root and its camera, once per scene.</summary>
    public static void Init()
    {
        if (root) return;
        root = new GameObject("UIManager");
        camera = new GameObject("UICamera").AddComponent<Camera>();
        camera.transform.SetParent(root.transform, false);
        Camera.main = camera;
    }

    internal static void Reset()
    {
        s_UIs.Clear(); hidden.Clear(); openOrder.Clear();
        UIStackManager.m_popupStack.Clear();
        root = null;
        Camera.main = null;
    }

    public static Camera GetCamera() { Init(); return camera; }

    static UIType TypeOf(string name)
    {
        if (types == null)
        {
            types = new Dictionary<string, UIType>();
            foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "UIWindows.txt")))
            {
                var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2) types[parts[0]] = Enum.Parse<UIType>(parts[1]);
            }
        }
        return types.TryGetValue(name, out var t) ? t : UIType.PopUp;
    }

    static T Make<T>() where T : UIWindowBase
    {
        Init();
        var window = hidden.OfType<T>().FirstOrDefault();
        if (window != null) { hidden.Remove(window); return window; }
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(root.transform, false);
        window = go.AddComponent<T>();
        window.m_UIType = TypeOf(typeof(T).Name);
        if (!s_UIs.ContainsKey(go.name)) s_UIs[go.name] = new List<UIWindowBase>();
        window.OnInit();
        return window;
    }

    /// <summary>Opens T, reusing a closed one; a Normal window first closes every open Normal window.</summary>
    public static T OpenUIWindow<T>() where T : UIWindowBase
    {
        if (TypeOf(typeof(T).Name) == UIType.Normal)
            foreach (var open in openOrder.Where(w => w.m_UIType == UIType.Normal).ToList()) CloseUIWindow(open, false);
        var window = Make<T>();
        window.enabled = true;
        s_UIs[window.name].Add(window);
        openOrder.Add(window);
        if (window.m_UIType == UIType.PopUp) UIStackManager.m_popupStack.Add(window);
        window.OnOpen();
        window.StartCoroutine(window.EnterAnim((w, cb, objs) => cb?.Invoke(w, objs), null));
        return window;
    }

    /// <summary>Makes T closed (hidden), ready to open.</summary>
    public static T CreateUIWindow<T>() where T : UIWindowBase
    {
        var window = Make<T>();
        window.enabled = false;
        hidden.Add(window);
        return window;
    }

    public static T GetUI<T>() where T : UIWindowBase => openOrder.OfType<T>().LastOrDefault();

    public static void CloseUIWindow<T>() where T : UIWindowBase
    {
        var window = GetUI<T>();
        if (window == null) Debug.LogError("CloseUIWindow: " + typeof(T).Name + " is not open");
        else CloseUIWindow(window);
    }

    public static void CloseUIWindow(UIWindowBase window, bool isPlayAnim = true)
    {
        if (!openOrder.Contains(window)) { Debug.LogError("CloseUIWindow: " + window.name + " is not open"); return; }
        window.StartCoroutine(window.ExitAnim((w, cb, objs) =>
        {
            openOrder.Remove(w);
            s_UIs[w.name].Remove(w);
            UIStackManager.m_popupStack.Remove(w);
            w.OnClose();
            w.RemoveAllListeners();
            w.enabled = false;
            hidden.Add(w);
        }, null));
    }
}

public delegate void EventHandle(params object[] args);

public static class GlobalEvent
{
    static readonly Dictionary<object, List<(EventHandle handle, bool once)>> events = new Dictionary<object, List<(EventHandle, bool)>>();

    internal static void Reset() => events.Clear();

    static void Add(object key, EventHandle handle, bool isUseOnce)
    {
        if (!events.TryGetValue(key, out var list)) events[key] = list = new List<(EventHandle, bool)>();
        if (!list.Any(e => e.handle == handle)) list.Add((handle, isUseOnce));
    }

    public static void AddEvent(string key, EventHandle handle, bool isUseOnce = false) => Add(key, handle, isUseOnce);
    public static void AddEvent(Enum key, EventHandle handle, bool isUseOnce = false) => Add(key, handle, isUseOnce);
    public static void RemoveEvent(string key, EventHandle handle) => Remove(key, handle);
    public static void RemoveEvent(Enum key, EventHandle handle) => Remove(key, handle);
    public static void RemoveEvent(string key) => events.Remove(key);
    public static void RemoveEvent(Enum key) => events.Remove(key);
    static void Remove(object key, EventHandle handle)
    {
        if (events.TryGetValue(key, out var list)) list.RemoveAll(e => e.handle == handle);
    }

    public static void DispatchEvent(string key, params object[] args) => Dispatch(key, args);
    public static void DispatchEvent(Enum key, params object[] args) => Dispatch(key, args);
    static void Dispatch(object key, object[] args)
    {
        if (!events.TryGetValue(key, out var list)) return;
        foreach (var e in list.ToList())
        {
            if (e.once) list.Remove(e);
            e.handle(args);
        }
    }
}

public delegate void CallBack<T>(T arg);

public delegate void TimerCallBack(params object[] objs);

public class TimerEvent
{
    internal float time, interval;
    internal bool repeat;
    internal TimerCallBack callBack;
    internal object[] objs;
}

/// <summary>Callbacks after a delay or at an interval, in game time; the engine ticks it every frame.</summary>
public static class Timer
{
    static readonly List<TimerEvent> timers = new List<TimerEvent>();

    internal static void Reset() => timers.Clear();

    public static TimerEvent DelayCallBack(float delayTime, TimerCallBack callBack, params object[] objs) =>
        Add(new TimerEvent { time = Time.time + delayTime, callBack = callBack, objs = objs });

    public static TimerEvent CallBackOfIntervalTimer(float spaceTime, TimerCallBack callBack, params object[] objs) =>
        Add(new TimerEvent { time = Time.time + spaceTime, interval = spaceTime, repeat = true, callBack = callBack, objs = objs });

    static TimerEvent Add(TimerEvent e) { timers.Add(e); return e; }

    internal static void Tick()
    {
        foreach (var e in timers.ToList())
        {
            if (e.time > Time.time) continue;
            if (e.repeat) e.time += e.interval; else timers.Remove(e);
            Engine.Safe(() => e.callBack(e.objs));
        }
    }
}

public enum InterpType { Default, Linear }
public enum RepeatType { Once, Loop, PingPang }
public delegate void AnimCallBack(params object[] arg);

/// <summary>Animations jump to their end value after delay + time, then call back.</summary>
public static class AnimSystem
{
    /// <summary>The alpha each animated object was last set to.</summary>
    internal static readonly Dictionary<GameObject, float> alphas = new Dictionary<GameObject, float>();

    public static void UguiAlpha(GameObject animObject, float from, float to, float time = 0.5f, float delayTime = 0,
        InterpType interp = InterpType.Default, bool isChild = true, bool ignoreTimeScale = false,
        RepeatType repeatType = RepeatType.Once, int repeatCount = -1, AnimCallBack callBack = null, params object[] parameter)
    {
        alphas[animObject] = from;
        Timer.DelayCallBack(delayTime + time, objs => { alphas[animObject] = to; callBack?.Invoke(parameter); });
    }

    public static void UguiMove(GameObject animObject, Vector3 from, Vector3 to, float time = 0.5f, float delayTime = 0,
        InterpType interp = InterpType.Default, RepeatType repeatType = RepeatType.Once, int repeatCount = -1,
        AnimCallBack callBack = null, params object[] parameter)
    {
        var rect = (RectTransform)animObject.transform;
        rect.anchoredPosition = from;
        Timer.DelayCallBack(delayTime + time, objs => { rect.anchoredPosition = to; callBack?.Invoke(parameter); });
    }
}

public delegate void LoadCallBack(object loadResObject);

/// <summary>No art, sound or prefab ships: each asked-for asset is a blank placeholder of its type, named after it.</summary>
public static class ResourceManager
{
    static readonly Dictionary<(Type, string), UnityEngine.Object> assets = new Dictionary<(Type, string), UnityEngine.Object>();

    internal static void Reset() => assets.Clear();

    public static T Load<T>(string name) where T : UnityEngine.Object
    {
        if (!assets.TryGetValue((typeof(T), name), out var asset))
        {
            if (typeof(T) == typeof(GameObject))
            {
                var prefab = new GameObject(name);
                Engine.objects.Remove(prefab);
                asset = prefab;
            }
            else if (typeof(T) == typeof(Sprite)) asset = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            else if (typeof(T) == typeof(AudioClip)) asset = new AudioClip { length = 1 };
            else asset = (UnityEngine.Object)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            assets[(typeof(T), name)] = asset;
        }
        return (T)asset;
    }

    /// <summary>The game's untyped loads are its music, so the asset is a clip; it arrives on the next frame.</summary>
    public static void LoadAsync(string name, LoadCallBack callBack) =>
        Timer.DelayCallBack(0, objs => callBack(Load<AudioClip>(name)));
}

/// <summary>Pools of copies per prefab: a released copy is deactivated and reused.</summary>
public static class GameObjectManager
{
    static readonly Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    internal static void Reset() => pools.Clear();

    public static GameObject CreateGameObjectByPool(GameObject prefab)
    {
        if (!pools.TryGetValue(prefab.name, out var pool)) pools[prefab.name] = pool = new List<GameObject>();
        pool.RemoveAll(g => !g);
        var copy = pool.FirstOrDefault(g => !g.activeSelf);
        if (copy == null)
        {
            copy = UnityEngine.Object.Instantiate(prefab);
            copy.name = prefab.name;
            pool.Add(copy);
        }
        copy.SetActive(true);
        return copy;
    }

    public static void DestroyGameObjectByPool(GameObject go) => go.SetActive(false);
}

public static class LanguageManager
{
    static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

    public static SystemLanguage CurrentLanguage => Application.systemLanguage;

    /// <summary>"Table/Key" from Resources/Language/Table.txt ("Key=text" lines, "\n" for a new line).</summary>
    public static string GetContentByKey(string key)
    {
        int slash = key.IndexOf('/');
        string table = key.Substring(0, slash), name = key.Substring(slash + 1);
        if (!tables.TryGetValue(table, out var entries))
        {
            entries = new Dictionary<string, string>();
            foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Language", table + ".txt")))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) entries[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
            tables[table] = entries;
        }
        if (entries.TryGetValue(name, out var text)) return text;
        Debug.LogError("LanguageManager: no key " + key);
        return key;
    }
}

public abstract class IApplicationStatus
{
    public virtual void OnEnterStatus() { }
    public virtual void OnExitStatus() { }
    public virtual void OnUpdate() { }
}

public static class ApplicationStatusManager
{
    static IApplicationStatus s_currentAppStatus;

    public static void EnterStatus(string statusName)
    {
        s_currentAppStatus?.OnExitStatus();
        var type = typeof(IApplicationStatus).Assembly.GetTypes().First(t => t.Name == statusName);
        s_currentAppStatus = (IApplicationStatus)Activator.CreateInstance(type);
        s_currentAppStatus.OnEnterStatus();
    }

    public static void OnUpdate() => s_currentAppStatus?.OnUpdate();
}

/// <summary>The scene's first object: sets up the UI, then enters the status named in m_Status.</summary>
public class ApplicationManager : MonoBehaviour
{
    public string m_Status;

    void Start()
    {
        UIManager.Init();
        ApplicationStatusManager.EnterStatus(m_Status);
    }

    void Update() => ApplicationStatusManager.OnUpdate();
}
