/*
 * Share panel that slides up from below. Its buttons call DKWeChatUtils.Share with the path held
 * by NetSys, or show a network-error tip when that path is null. Application pause and resume
 * drive isGoto: a pause marks the app as having left, and the next resume fires the callback
 * registered through ShareCallBack once, then clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShareWindow : UIWindowBase
{

    Vector2 v2;
    DKWeChatListener.WeChatSharedHandler shareevet = null;
    bool isGoto;

    private System.Action callback;
    
    public override void OnInit()
    {
        GetButton("PYQBtn").onClick.AddListener(()=> ShareType(false, 1, 1));
        GetButton("WXBtn").onClick.AddListener(() => ShareType(true, 1, 1));
        GetButton("BG").onClick.AddListener(CloseThisWindow);
        base.OnInit();
    }

    public override void OnOpen()
    {
        // Slides AniArea from 550 units below up to its rest position over half a second.
        AnimSystem.UguiMove(GetGameObject("AniArea"), new Vector3(0, -550), new Vector3(0, 0), 0.5f);
    }

    public override void OnRefresh()
    {
        
    }                             

    void ShareType(bool tofriend, float posx, float posy)
    {
        // With no path there is nothing to share, so a tip is shown and the method returns.
        if (MonoSingleton<NetSys>.Instance.sspath == null)
        {
            TipsShow(LanguageManager.GetContentByKey("Chinese/NetDataFail"));
            return;
        }
        DKWeChatUtils.Share(posx, posy, MonoSingleton<NetSys>.Instance.sspath, tofriend);
    }

    IEnumerator IsGoToWeChat()
    {
        // The realtime wait ignores the time scale; after 2 seconds isGoto is set if
        // runInBackground is on.
        yield return new WaitForSecondsRealtime(2f);
        if (Application.runInBackground)
        {

            isGoto = true;   
        }         
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            StartCoroutine(IsGoToWeChat()) ;
            // isGoto is set right away on pause, so the next resume fires the callback whatever
            // the coroutine does.
            isGoto = true;         
        }
        else
        {
            // A resume with no earlier pause does nothing, because isGoto is still false.
            SucceeShare();
        }
    }

    private void SucceeShare()
    {
        if (isGoto)
        {
            PlayEvent();
            isGoto = false;
        }
    }
    public override void CloseThisWindow(bool isPlayAnim = true)
    {
        // Slides the panel back down 550 units while the base close runs.
        AnimSystem.UguiMove(GetGameObject("AniArea"), new Vector3(0, 0), new Vector3(0, -550), 0.5f);
        base.CloseThisWindow();

    }

    private void PlayEvent()
    {
        // The callback is cleared after it runs, so a later resume cannot fire it again.
        if(callback != null)
        {
            callback?.Invoke();
            callback = null;
        }
    }

    //添加回调
    public void ShareCallBack(System.Action e)
    {
        // Replaces any callback registered earlier.
        callback = e;
    }
}
