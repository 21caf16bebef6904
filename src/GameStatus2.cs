/*
 * Application state that checks connectivity on entry. If the device is reachable, it shows
 * loading windows and requests the server status. If it isn't, it waits for a "StartRun" event to
 * try again. NetStatus parses the reply into the global PlayStutes flags and then calls
 * PlayerStatusChange.InOffLine. The loading events open and close a loading window, and an opened
 * window closes itself after a delay. OnExitStatus removes every handler that StartRun may have
 * added.
 */
using LitJson;
using UnityEngine;

public class GameStatus2 : IApplicationStatus
{
    TimerCallBack back;
    public override void OnEnterStatus()
    {
        StartRun(null);
    }

    public override void OnExitStatus()
    {
        GlobalEvent.RemoveEvent(EVT.CloseNetLoading, CloseNetDataLoading);
        GlobalEvent.RemoveEvent(EVT.OpenNetLoading, OpenNetDataLoading);
        GlobalEvent.RemoveEvent("StartRun", StartRun);
    }

    public override void OnUpdate()
    {
    }

    private void StartRun(params object[] objs)
    {
        if (IsNetworkReachability())
        {
            UIManager.OpenUIWindow<NetLongdingStartWindow>();
            UIManager.CreateUIWindow<NetDataLoadingWindow>();

            MonoSingleton<NetSys>.Instance.NetStatus(NetStatus);
            GlobalEvent.AddEvent(EVT.CloseNetLoading, CloseNetDataLoading);
            GlobalEvent.AddEvent(EVT.OpenNetLoading, OpenNetDataLoading);
        }
        else
        {
            // Removing before adding keeps a single subscription when this retry path runs more
            // than once.
            GlobalEvent.RemoveEvent("StartRun",StartRun);
            GlobalEvent.AddEvent("StartRun",StartRun);

            UIManager.OpenUIWindow<NetDeteCXWindow>();
        }
    }

    private void NetStatus(string sta)
    {
        int code = 0;
        // Bit flags pick the JSON shape: ghbs adds 1 and ihbs adds 2, so a reply with both maps to
        // Status3. A key absent from the reply leaves its string empty, which makes its flag
        // false.
        if (sta.Contains("ghbs")) code += 1;
        if (sta.Contains("ihbs")) code += 2;


        string status = "";
        string ghbs = "";
        string ihbs = "";
        switch (code)
        {
            case 0:
                Status s = JsonMapper.ToObject<Status>(sta);
                status = s.status;
                break;
            case 1:
                Status1 s1 = JsonMapper.ToObject<Status1>(sta);
                status = s1.status;
                ghbs = s1.ghbs;
                break;
            case 2:
                Status2 s2 = JsonMapper.ToObject<Status2>(sta);
                status = s2.status;
                ihbs = s2.ihbs;
                break;
            case 3:
                Status3 s3 = JsonMapper.ToObject<Status3>(sta);
                status = s3.status;
                ghbs = s3.ghbs;
                ihbs = s3.ihbs;
                break;
            default:
                break;
        }

        PlayStutes.isWeChat = DKWeChatUtils.Available();//是否有微信

        // isVersion is true only when status is exactly "0".
        PlayStutes.isVersion = status == "0";
        PlayStutes.isLockLevelRedPag = ghbs == "1";
        PlayStutes.isLockInviteRedPag = ihbs == "1";



        MonoSingleton<PlayerStatusChange>.Instance.InOffLine();
      



    }

    private void CloseNetDataLoading(params object[] objs)
    {
        UIManager.CloseUIWindow<NetDataLoadingWindow>();
        back = CloseLoading;
    }
    private void OpenNetDataLoading(params object[] objs)
    {
        UIManager.OpenUIWindow<NetDataLoadingWindow>();
        back = CloseNetDataLoading;
        // Even if no CloseNetLoading event arrives, the window is closed after the delay.
        Timer.DelayCallBack(10, back);
    }

    private void CloseLoading(params object[] objs)
    {
    }

 

    //判断联网状态
    public bool IsNetworkReachability()
    {
        NetworkReachability nt = Application.internetReachability;

        // Only LAN or carrier data counts as reachable; NotReachable falls through to false.
        switch (nt)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return true;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return true;




        }
        return false;

    }

}
