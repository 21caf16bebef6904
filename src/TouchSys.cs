/*
 * Turns raw touches into GlobalEvent messages. MyFinger keeps a fixed pool of five slots that
 * follow touches by fingerId across frames, and TouchSys reads slot 0 on each Update. A short
 * single touch that ends becomes TouchDown, movement becomes TouchMove, and a hold counted by
 * touchTime switches the Effect event on. Input is handled only after OpenTouch enables it, while
 * TouchLock has not locked it, and while GamePlayWindow has level points.
 */
using System.Collections.Generic;
using UnityEngine;
class MyFinger
{
    public Touch touch;
    /// <summary>
    /// -1 marks a free slot; otherwise id holds the Unity fingerId being tracked.
    /// </summary>
    public int id = -1;
    static List<MyFinger> fingers = new List<MyFinger>();
    public static List<MyFinger> Fingers
    {
        get
        {
            // The pool is filled on first access with five slots and Update only reorders it, so
            // at most five simultaneous touches are tracked and extra touches get no slot.
            if (fingers.Count == 0)
            {
                for (int i = 0; i < 5; i++)
                {
                    var finger = new MyFinger();
                    finger.id = -1;
                    fingers.Add(finger);
                }
            }
            return fingers;
        }
    }
}
public class TouchSys : MonoSingleton<TouchSys>
{

    GameObject markPerfab;
    bool isTouchControlOpen = false;
    int touchTime = 0;
    /// <summary>
    /// One mark per finger slot; the array length has to match the pool size of five used in Start.
    /// </summary>
    GameObject[] marks = new GameObject[5];
    // Use this for initialization
    void Start()
    {
        if (markPerfab == null)
        {

            // Without an assigned template an empty GameObject is cloned, so each mark is an empty
            // child of this object.
            markPerfab = new GameObject();
        }

        for (int i = 0; i < MyFinger.Fingers.Count; i++)
        {
            GameObject g = GameObject.Instantiate(markPerfab, Vector3.zero, Quaternion.identity);
            g.transform.parent = transform;
            g.transform.localScale = Vector3.one;
            g.SetActive(false);
            marks[i] = g;
        }


        // Both handlers cast objs[0] to bool, so dispatchers must pass a bool as the first element
        // or the cast throws.
        GlobalEvent.AddEvent("TouchLock", LockTouch);
        GlobalEvent.AddEvent("OpenTouch", OpenTouchControl);
    }
    /// <summary>
    /// 锁定触屏效果
    /// </summary>
    /// <param name="objs"></param>
    void OpenTouchControl(object[] objs)
    {
        isTouchControlOpen = (bool)objs[0];
        GlobalEvent.DispatchEvent("Effect", new object[] { false });
    }
    bool _EffectState;
    // Update is called once per frame
    void Update()
    {

        Touch[] touches = Input.touches;


        // Slots whose finger has lifted are freed first and moved behind the tracked ones, so new
        // touches in the same frame can reuse them and the order of arrival is kept.
        foreach (MyFinger f in MyFinger.Fingers)
        {
            if (f.id != -1)
            {
                bool isExist = false;
                foreach (Touch t in touches)
                {
                    if (f.id == t.fingerId)
                    {
                        isExist = true;
                        break;
                    }
                }
                if (!isExist)
                {
                    f.id = -1;

                }
            }
        }
        // FindAll returns a separate list, so removing and re-adding slots inside this loop does
        // not disturb the enumeration. Example: slots [A free, B tracking, C free] become [B, A,
        // C].
        foreach (MyFinger freed in MyFinger.Fingers.FindAll(f => f.id == -1))
        {
            MyFinger.Fingers.Remove(freed);
            MyFinger.Fingers.Add(freed);
        }

        foreach (Touch t in touches)
        {
            bool isFinger = false;
            foreach (MyFinger f in MyFinger.Fingers)
            {
                if (t.fingerId == f.id)
                {
                    isFinger = true;
                    f.touch = t;
                    break;
                }
            }
            if (!isFinger)
            {
                // A new touch takes the first free slot, which after the reordering lies behind
                // all tracked slots; with all five slots busy the touch is dropped.
                foreach (MyFinger f in MyFinger.Fingers)
                {
                    if (f.id == -1)
                    {
                        f.id = t.fingerId;
                        f.touch = t;
                        break;
                    }
                }
            }
        }




        // Multi-touch is ignored for tap, move and effect handling, and restarts the hold count.
        if (touches.Length >= 2)
        {
            touchTime = 0;
            return;
        }

        // Slot 0 holds the oldest tracked touch, so a single finger lifting ends the Effect here
        // even while input is disabled or locked.
        if (touches.Length != 0 && MyFinger.Fingers[0].touch.phase == TouchPhase.Ended)
        {
            GlobalEvent.DispatchEvent("Effect", new object[] { false });
        }
        // This value is set by the "OpenTouch" event; input is handled only while it is true.
        if (!isTouchControlOpen)
        {
            return;
        }
        if (UIManager.GetUI<GamePlayWindow>().levelPoint == null)
        {
            return;
        }
        if (UIManager.GetUI<GamePlayWindow>().levelPoint.Count == 0)
        {
            return;
        }
        if (isLock)
        {
            return;
        }
        if (Input.touches.Length != 0)
        {
            if (MyFinger.Fingers[0].touch.phase == TouchPhase.Ended)
            {
                // A release counts as a tap only if the Effect was never reached and the hold was
                // short. Example: released on the 12th frame, touchTime is 11 and TouchDown is
                // sent. After 25 frames the Effect is already on and no tap is sent.
                if (touchTime < 20 && !_EffectState)
                {
                    GlobalEvent.DispatchEvent("TouchDown", new object[] { MyFinger.Fingers[0].touch.position });

                }

                GlobalEvent.DispatchEvent("Effect", new object[] { false });
                _EffectState = false;
                touchTime = 0;

                return;
            }
            else if (MyFinger.Fingers[0].touch.phase == TouchPhase.Moved)
            {

                GlobalEvent.DispatchEvent("TouchMove", new object[] { MyFinger.Fingers[0].touch.position });
            }
        }
        // Input.touchCount is at most 1 here because multi-touch returned earlier, so this adds
        // one per held frame and nothing when no finger is down.
        touchTime += Input.touchCount;
        // The right mouse button sends a TouchDown at the cursor, giving a tap without a touch
        // screen; it still passes through the checks above.
        if (Input.GetMouseButtonDown(1))
        {
            Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            GlobalEvent.DispatchEvent("TouchDown", new object[] { pos });

        }
        // Past 20 held frames the Effect is switched on every frame, and the later release will
        // not send TouchDown.
        if (touchTime > 20)
        {
            GlobalEvent.DispatchEvent("Effect", new object[] { true });
            _EffectState = true;
        }



    }
    bool isLock = false;
    /// <summary>
    /// 锁定触屏
    /// </summary>
    void LockTouch(object[] objs)
    {
        // objs[0] must be a bool; true makes Update skip tap, move and effect handling.
        isLock = (bool)objs[0];
    }
}
