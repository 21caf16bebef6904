/*
 * Drives the entry into a level and the buying of power with rewarded video, using the level total
 * from PicControl, player data from Data and windows from UIManager.
 */
using UnityEngine;
using System;
public class UIControl : MonoSingleton<UIControl>
{
	/// <summary>
    /// 进入游戏
    /// </summary>
    public void GoToPlayGame()
    {
        // A repeat level beyond the available total resets to 0, meaning no repeat; while the total
        // is not loaded yet it is kept.
        if (PicControl.Instance._Total != 0 && Data.Instance.repeatlevel > PicControl.Instance._Total)
        {
            Data.Instance.repeatlevel = 0; 
        }
        // With no level total yet, a loading tip is shown and IsHavLoadData is called with its
        // result ignored; the start is abandoned and must be retried.
        if (PicControl.Instance._Total == 0)
        {
            UIManager.Tips(LanguageManager.GetContentByKey("Chinese/NetDataLoading"));
            PicControl.Instance.IsHavLoadData();
            return;
        }
        // Example: with a total of 100, gameLevel 101 and no repeat level, UrgeWindow opens
        // instead of a level.
        if (Data.Instance.gameLevel > PicControl.Instance._Total && Data.Instance.repeatlevel == 0)
        {
            UIManager.OpenUIWindow<UrgeWindow>();
            return;
        }
        if (PicControl.Instance.IsHavLoadData())
        {
            // Starting a level costs one power; with none left, the player gets PowerPopWindow if
            // a video is ready and TipsOneWindow otherwise.
            if (Data.Instance.Power > 0)
            {
                Data.Instance.Power--;
                UIManager.OpenUIWindow<GamePlayWindow>().OnCloseRefresh();
            }
            else
            {
                // 检测是否有提示广告
                if (!DKVideoAds.IsReady())
                {
                    UIManager.OpenUIWindow<TipsOneWindow>();
                    DKVideoAds.Load(); // 顺便帮玩家加载下回来后有的看
                }
                else
                {
                    UIManager.OpenUIWindow<PowerPopWindow>();
                }
            }
        }
        else
        {
            UIManager.Tips(LanguageManager.GetContentByKey("Chinese/NetDataFail"));
        }
    }

    /// <summary>
    /// 增加体力
    /// </summary>
    public void AddPower()
    {
        // A video still plays at full power, but its reward is then only a failure tip: Power 4
        // becomes 5, while Power 5 stays 5.
        if (Data.Instance.Power >= 5)
        {
            PlayAvdio(() =>
            {
                UIManager.Tips(LanguageManager.GetContentByKey("Chinese/PowerFail"));
            });
        }
        else
        {
            PlayAvdio(() =>
            {
                Data.Instance.Power += 1;
            });
        }
    }
    public void PlayAvdio(Action trueAct,Action falseAct=null)
    {
        // falseAct defaults to null and is passed on unchanged with trueAct; AddPower supplies
        // only trueAct.
        MonoSingleton<ADEventControl>.Instance.PlayAvdeo(trueAct, falseAct);
    }
}
