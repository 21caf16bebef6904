/*
 * Runs a timed find-the-differences round on two pictures. Touches arrive through the "TouchDown"
 * event and are converted to picture units. They are then checked against levelPoint: a hit
 * removes the point and marks both pictures, while a miss marks the spot and takes 20 seconds off.
 * One toggle per point shows progress, and once levelPoint is empty OnRefresh locks the game and
 * opens the next window. FixedUpdate counts down to the _GameTime deadline and opens LoserWindow
 * when it passes. Ads and the back button record _StopTime, and "OpenPlayTime" later pushes the
 * deadline back by the paused time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DKFRAMEWORK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Coffee.UIExtensions;
#pragma warning disable

public class GamePlayWindow : UIWindowBase
{
    /// <summary>
    /// Ratios of the screen to a 1080x2338 reference size, taken in field initializers from Screen
    /// at that moment.
    /// </summary>
    private float _scaleW = (Screen.width / 1080f);
    private float _scaleH = (Screen.height / 2338f);
    private float P_scaleW = (1080f / Screen.width);
    private float P_scaleH = (2338f / Screen.height );
    /// <summary>
    /// Picture size in reference units, multiplied by picScale once in OnInit.
    /// </summary>
    private float picX = 1040F;
    private float picY = 780f;
    private int _allnum;
    public GameObject point0;
    public GameObject point1;
    public GameObject point11;
    public GameObject point00;
    public bool isGotoLock;
    public bool GameLock;
    private LocalPic pic;
    /// <summary>
    /// Points not yet found, copied in OnCloseRefresh; each hit removes one.
    /// </summary>
    public List<Point> levelPoint;
    private float picScale;
    private List<Toggle> list_Toggle;
    /// <summary>
    /// True while a hint is available; the tips button's effectFactor is 0 then and 1 after the
    /// hint is used.
    /// </summary>
    private bool isLockTips;
    /// <summary>
    /// Scaled position of the hinted point, so a later hit on it reuses AniTips instead of creating
    /// new icons.
    /// </summary>
    private Point TipsPoint;
    private GameObject AniTips;
    private GameObject AniTips2;
    private float Wight;
    private float Hight;
    private Vector3 PointThis;
    private float VH;
    private Vector3 UpPoint;
    private List<GameObject> IconList;
    /// <summary>
    /// Holds the deadline, not a duration; the remaining time is _GameTime - now.
    /// </summary>
    private DateTime _GameTime;
    /// <summary>
    /// Stored as text and parsed back in OpenPlayTime to measure the pause.
    /// </summary>
    private string _StopTime;
    private TimeSpan LongTime;

    public override void OnInit()
    {
        GetButton("Btnback").onClick.AddListener(Back);
        GetButton("TipsBtn").onClick.AddListener(PlayAD);
        // On a 1080x1920 screen the ratio is 1 / 0.821 ≈ 1.22, so it is capped to 1.08. On
        // 1080x2340 it is about 0.999.
        picScale = Mathf.Min(_scaleW / _scaleH, 1.08f);
        GetRectTransform("VecticalLayout").sizeDelta = GetRectTransform("VecticalLayout").sizeDelta * picScale;
        // Computed from the height before resizing and used to shift GameBG2 down. For example,
        // picScale 1.08 with height 800 gives 0.08 * 800 * 2 = 128.
        var per = (picScale - 1) * GetRectTransform("GameBG2").sizeDelta.y * 2;
        GetRectTransform("GameBG2").sizeDelta = GetRectTransform("GameBG2").sizeDelta * picScale;
        GetRectTransform("GameBG1").sizeDelta = GetRectTransform("GameBG1").sizeDelta * picScale;
        GetRectTransform("GameBG2").anchoredPosition -= new Vector2(0, per);
        GetPosition("GameBG1", true);
        GetPosition("GameBG2", true);
        picX *= picScale;
        picY *= picScale;
    }

    public override void OnOpen()
    {
        GameLock = false;
        TipsPoint = null;
        isGotoLock = false;
        MusicMgr.Instance.PlayBkMusic("SoftMusic");
        DKAdUtils.BannerHide();
        DKAdUtils.InterstitialLoad();
        pic = Data.Instance.Pics;
        _allnum = pic.Points.Count;
        // Toggle0 is the template: activated so clones start active, cloned once per point, then
        // hidden.
        GetGameObject("Toggle0").SetActive(true);
        // Clones from the previous open are destroyed so the toggle count matches the new picture.
        if (list_Toggle != null)
        {
            for (int i = 0; i < list_Toggle.Count; i++)
            {
                Destroy(list_Toggle[i].gameObject);
            }
        }


        list_Toggle = new List<Toggle>();

        //图片数量
        for (int i = 0; i < _allnum; i++)
        {
            GameObject g = Instantiate(GetGameObject("Toggle0"));

            Toggle toggle = g.GetComponent<Toggle>();

            g.transform.SetParent(GetGameObject("Toggle0").transform.parent, false);
            toggle.name = "Toggle" + i;
            list_Toggle.Add(toggle);
        }

        GetGameObject("Toggle0").SetActive(false);
        GetText("LevelGameTxt").text = LanguageManager.CurrentLanguage == SystemLanguage.ChineseSimplified
            ? ("第" + Data.Instance.GameLevel + "关")
            : "level:" + Data.Instance.GameLevel;
        
        GetImage("playgame1").sprite = pic.URL1;
        
        GetImage("playgame2").sprite = pic.URL2;
        // Registered on each open and removed in OnClose.
        GlobalEvent.AddEvent("TouchDown", TouchEvent);     
        GlobalEvent.DispatchEvent("TouchLock", false);
        GlobalEvent.DispatchEvent("Effect", false);

        StartCoroutine(OpenTouch());
        
        // Measured before any touch is mapped, since FigerOnClick and TouchEvent use PointThis and
        // VH.
        MeasurePictures();
        ProLongTime();

        // OnRefresh runs one frame later and reads levelPoint.
        StartCoroutine(ViewRefresh());
    }

    private IEnumerator ViewRefresh()
    {
        yield return null;
        OnRefresh();
    }
    

    IEnumerator OpenTouch()
    {
        yield return new WaitForSeconds(0.5f);
        GlobalEvent.DispatchEvent("OpenTouch", true);
    }

    public void OnCloseRefresh()
    {
        RefreshTime();
        if (levelPoint == null)
        {
            levelPoint = new List<Point>();
        }

        // Copying the list means hits remove from this copy, not from Data.Instance.Pics.Points.
        // The deadline is reset to 90 s and the hint restored.
        levelPoint = new List<Point>(Data.Instance.Pics.Points);

        isLockTips = true;

        if (IconList == null)
        {
            return;
        }

        // Hit icons go back to the pool so the next round starts with none on screen.
        for (int i = IconList.Count - 1; i >= 0; i--)
        {
            GameObjectManager.DestroyGameObjectByPool(IconList[i]);
        }

        IconList.Clear();
    }

    public override void OnRefresh()
    {
        for (int i = _allnum - 1; i >= 0; i--)
        {
            list_Toggle[i].isOn = false;
        }

        // With 5 points and 2 left, toggles 0-2 are on.
        for (int i = 0; i < _allnum - levelPoint.Count; i++)
        {
            list_Toggle[i].isOn = true;
        }

        // All points found: GameLock stops touches and the countdown. The window opened depends on
        // PlayStutes.isLockLevelRedPag.
        if (levelPoint.Count == 0)
        {
            GlobalEvent.DispatchEvent("Effect", false);
            GlobalEvent.DispatchEvent("Destory");
            
            GameLock = true;
            
            if (PlayStutes.isLockLevelRedPag)
            {
                UIManager.OpenUIWindow<RedGamLevelWindow>();
            }
            else
            {
                UIManager.OpenUIWindow<ClearanceWindow>();
            }
        }

        GetButton("TipsBtn").GetComponent<UIEffect>().effectFactor = isLockTips ? 0 : 1;
    }

    private void OpenTips()
    {
        if (isLockTips)
        {
            // The hint uses levelPoint[0] but does not remove it, so it still has to be tapped to
            // count.
            Vector2 vec2 = new Vector2(levelPoint[0].PointX, (picY - levelPoint[0].PointY));

            Point point = new Point(levelPoint[0].PointX, levelPoint[0].PointY, levelPoint[0].Width,
                levelPoint[0].Height);
            point.PointX = (int) (point.PointX * picScale);
            point.PointY = (int) (point.PointY * picScale);
            // With istrue and playAni set, SetWarn creates animated pic-box2 markers and stores
            // them as AniTips and AniTips2.
            SetWarn(Real2Local(vec2), true, point, true);
            TipsPoint = new Point(point.PointX, point.PointY, point.Width,
                point.Height);
            isLockTips = false;

            OnRefresh();
        }
    }

    private void TouchEvent(params object[] objs)
    {
        if (GameLock) return;

        Vector2 vec =
            FigerOnClick((Vector2) objs[0]);
        // Taps inside the first picture's box are used as they are.
        if (vec.x > 0 && vec.x < picX && vec.y > 0 && vec.y < picY)
        {
            Point point;
            SetWarn(vec, IsTruePoint(vec, out point), point);
            return;
        }

        // Taps in the second picture are offset by VH in reference units (VH * 2338 /
        // Screen.height). Removing that offset lets both pictures share point coordinates.
        if (vec.x > 0 && vec.x < picX && vec.y > VH * 2338 / Screen.height &&
            vec.y < VH * 2338 / Screen.height + picY)
        {
            Vector2 v2 = new Vector2(vec.x, vec.y - VH * 2338 / Screen.height);
            Point point;
            SetWarn(v2, IsTruePoint(v2, out point), point);
            return;
        }
    }

    /// <summary>
    /// Hits within Width of a point's centre, scaled by picScale; the found point is removed so it
    /// cannot score twice, and a miss costs 20 seconds.
    /// </summary>
    private bool IsTruePoint(Vector2 v2, out Point data)
    {
        data = new Point();
        // Runs backwards so RemoveAt(i) does not skip elements. Stored y counts from the top, so
        // it is flipped against picY.
        for (int i = levelPoint.Count - 1; i >= 0; i--)
        {
            if (Vector2.Distance(v2,
                    new Vector2(levelPoint[i].PointX * picScale, picY - levelPoint[i].PointY * picScale)) < levelPoint[i].Width
            )
            {
                // A scaled copy is returned so SetWarn can place the marker and compare it with
                // TipsPoint.
                data = new Point(levelPoint[i].PointX, levelPoint[i].PointY, levelPoint[i].Width, levelPoint[i].Height);
                data.PointX = (int) (data.PointX * picScale);
                data.PointY = (int) (data.PointY * picScale);
                levelPoint.RemoveAt(i);
                // Refreshing here may end the level when this was the last point.
                this.OnRefresh();
                return true;
            }
        }

        SubTime();
        
        return false;
    }

    private void MeasurePictures()
    {
        Vector3 p0 = Camera.main.WorldToScreenPoint(point0.gameObject.transform.position);
        Vector3 p1 = Camera.main.WorldToScreenPoint(point1.gameObject.transform.position);
        Vector3 p11 = Camera.main.WorldToScreenPoint(point11.gameObject.transform.position);
        Vector3 p00 = Camera.main.WorldToScreenPoint(point00.gameObject.transform.position);
        // Wight and Hight are the screen extent from point1 to point0, PointThis is point1 as the
        // origin, and VH is the vertical gap from point0 to point00.
        Wight = (p0.x - p1.x);
        Hight = p0.y - p1.y;
        UpPoint = p00;
        PointThis = p1;
        VH = p00.y - p0.y;
    }

    public Vector2 FigerOnClick(Vector2 point)
    {
        Vector2 vecClient = point - new Vector2(PointThis.x, PointThis.y);
        // Both axes use the height ratio. On a 1170 px tall screen, a 100 px offset becomes 100 *
        // 2338 / 1170 ≈ 199.8 units.
        vecClient = new Vector2(vecClient.x * 2338 / Screen.height, vecClient.y * 2338f / Screen.height);
        return vecClient;
    }

    public Vector2 Real2Local(Vector2 vecReal)
    {
        // Maps the 1040x780 reference size onto the measured screen extent.
        return new Vector2(vecReal.x * (Wight / 1040), vecReal.y * (Hight / 780));
    }

    public GameObject SetWarn(Vector2 vec2, bool istrue, Point point, bool playAni = false)
    {
        // A tap on the hinted point stops its animation and swaps in the plain box, creating no
        // new icon.
        if (TipsPoint != null && point.PointX == TipsPoint.PointX && point.PointY == TipsPoint.PointY)
        {
            AniTips.GetComponent<Animation>().Stop();
            AniTips2.GetComponent<Animation>().Stop();
            AniTips.GetComponent<Image>().sprite = ResourceManager.Load<Sprite>("pic-box");
            AniTips2.GetComponent<Image>().sprite = ResourceManager.Load<Sprite>("pic-box");
            MusicMgr.Instance.PlaySound("True", false);
            return AniTips;
        }

        if (IconList == null)
        {
            IconList = new List<GameObject>();
        }

        GameObject loadgo = ResourceManager.Load<GameObject>(istrue ? "TrueCoin" : "WarnCoin");

        // One pooled icon per picture, parented under point1 and point11.
        GameObject newicon = GameObjectManager.CreateGameObjectByPool(loadgo);
        GameObject newicon2 = GameObjectManager.CreateGameObjectByPool(loadgo);

        // Only hit icons are tracked, so OnCloseRefresh returns them to the pool.
        if (istrue)
        {
            IconList.Add(newicon);
            IconList.Add(newicon2);
        }

        newicon.transform.SetParent(point1.transform, false);
        newicon2.transform.SetParent(point11.transform, false);

        RectTransform rt2 = newicon2.GetComponent<RectTransform>();

        RectTransform rt = newicon.GetComponent<RectTransform>();
        Vector2 vec2_2 = new Vector2(vec2.x, vec2.y);
        rt.anchoredPosition = vec2_2;
        rt2.anchoredPosition = vec2_2;
        newicon2.GetComponent<RectTransform>().localScale = newicon.GetComponent<RectTransform>().localScale =
            Vector3.one;

        Image image = newicon2.GetComponent<Image>();

        Image image2 = newicon.GetComponent<Image>();

        Color c = new Color(1, 1, 1, 1);
        image2.color = c;
        image.color = c;      
        if (istrue)
        {
            vec2_2 = new Vector2(point.Width, point.Height);
            rt.sizeDelta = vec2_2;
            rt2.sizeDelta = vec2_2;
            // A hit marker moves to the point's stored scaled position with y flipped, rather than
            // the tap position.
            vec2_2 = new Vector2(point.PointX, picY - point.PointY);
            rt.anchoredPosition = vec2_2;
            rt2.anchoredPosition = vec2_2;
            if (playAni)
            {
                newicon2.GetComponent<Animation>().Play();
                newicon.GetComponent<Animation>().Play();

                newicon2.GetComponent<Image>().sprite = ResourceManager.Load<Sprite>("pic-box2");
                newicon.GetComponent<Image>().sprite = ResourceManager.Load<Sprite>("pic-box2");

                AniTips = newicon;
                AniTips2 = newicon2;
            }
            else
            {
                newicon2.GetComponent<Animation>().Stop();
                newicon.GetComponent<Animation>().Stop();
                newicon2.GetComponent<Image>().sprite = ResourceManager.Load<Sprite>("pic-box");
                newicon.GetComponent<Image>().sprite = ResourceManager.Load<Sprite>("pic-box");
            }
        }

        MusicMgr.Instance.PlaySound(istrue ? "True" : "Warn", false);
        if (!istrue)
        {
            MusicMgr.Instance.PlayVibrate();
        }

        // Miss icons are moved under the UI camera's transform instead of staying in the pictures.
        if (!istrue)
        {
            newicon.transform.SetParent(UIManager.GetCamera().transform);
        }

        if (!istrue)
        {
            newicon2.transform.SetParent(UIManager.GetCamera().transform);
        }

        return newicon;
    }

    private void FixedUpdate()
    {
        if (GameLock) return;
        TimeSpan _LeaveTime = _GameTime - DateTime.Now;
        // Remaining time is clamped at zero for the mm:ss label, so a SubTime past the deadline
        // shows 00:00.
        GetText("time").text = (_LeaveTime > TimeSpan.Zero ? _LeaveTime : TimeSpan.Zero).ToString(@"mm\:ss");
        // isGotoLock makes the loss handling run once per round.
        if (isGotoLock || _LeaveTime > TimeSpan.Zero) return;
        GlobalEvent.DispatchEvent("Destory");
        GlobalEvent.DispatchEvent("Effect", false);
        StartCoroutine(LaterDestory2OpenWnd());
        isGotoLock = true;
    }

    private IEnumerator LaterDestory2OpenWnd()
    {
        // Realtime wait, unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(0.1f);
        UIManager.OpenUIWindow<LoserWindow>();
    }

    public override void OnClose()
    {
        base.OnClose();
        GlobalEvent.RemoveEvent("TouchDown", TouchEvent);
        GlobalEvent.DispatchEvent("Destory");
        GlobalEvent.DispatchEvent("OpenTouch", false);
        Debug.Log("关闭效果");
    }

    public void RefreshTime()
    {
        // OnOpen starts rounds with 60 s through ProLongTime; OnCloseRefresh sets 90 s here.
        _GameTime = DateTime.Now.AddSeconds(90f);
    }


    public void ProLongTime()
    {
        _GameTime = DateTime.Now.AddSeconds(60f);
    }

    public void SubTime()
    {
        // Moves the deadline 20 s earlier; if that passes it, the next FixedUpdate ends the round.
        _GameTime -= TimeSpan.FromSeconds(20f);
    }

    private void Back()
    {
        GlobalEvent.DispatchEvent("Effect", false);
        _StopTime = DateTime.Now.ToString();
        UIManager.OpenUIWindow<TipsOutGameWindow>();
        // Removing before adding keeps repeated presses from registering OpenPlayTime twice.
        GlobalEvent.RemoveEvent("OpenPlayTime", OpenPlayTime);
        GlobalEvent.AddEvent("OpenPlayTime", OpenPlayTime);
       
    }

    private void PlayAD()
    {
        // Locking stops the countdown and touches while the ad plays.
        UIManager.GetUI<GamePlayWindow>().GameLock = true;
        _StopTime = DateTime.Now.ToString();
        PlayAvdio(PlayAvdioBack);
        GlobalEvent.RemoveEvent("OpenPlayTime", OpenPlayTime);
        GlobalEvent.AddEvent("OpenPlayTime", OpenPlayTime);
    }

    private void PlayAvdioBack()
    {
        StartCoroutine(OpenLock());
        OpenTips();
    }

    private IEnumerator OpenLock() 
    {
        yield return new WaitForEndOfFrame();
        // Unlocking waits to the end of the frame, and dispatching OpenPlayTime shifts the
        // deadline by the paused time.
        UIManager.GetUI<GamePlayWindow>().GameLock = false;
        GlobalEvent.DispatchEvent("OpenPlayTime");
    }

    private void OpenPlayTime(params object[] objs)
    {
        // For example, with 12 s left and a 30 s pause, the deadline moves 30 s later and 12 s
        // still remain.
        _GameTime += TimeSpan.FromSeconds((DateTime.Now - DateTime.Parse(_StopTime)).TotalSeconds);
    }
}
