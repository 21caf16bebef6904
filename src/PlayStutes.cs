/*
 * Provides global flags for connectivity, region, version, and sharing, plus gates that run an
 * action only when a flag combination holds. With the default values, ChineseNoVersion and OffLine
 * behave as follows: ChineseNoVersion runs its action, while OffLine does not until isVersion is
 * set.
 */
using System;

using UnityEngine;


/// <summary>
/// 状态链,根据状态判定玩家可以干什么
/// </summary>
public static class PlayStutes
{
    public static bool isOnline = false;//网络连接
    public static bool isOffLine = true;//用于判断是否加载
    public static bool isVersion = false;//用于判定是否能为国内版本。国内版本既可以展示红包图
    public static bool isChinese = true;//用于判定当前处于的是否是国内，根据这个也能判定是否是审核
    public static bool isWeChat = false;////判断是否可以分享
    public static bool isLockLevelRedPag = false;//是否锁着获取集亿学习券的按钮。
    public static bool isLockInviteRedPag = false;//是否锁着获取集亿学习券的方式。

    public static void OnlinePlay(Action e)
    {
        if (isOnline)
        {
            e();
        }
    }
    public static void OffLine(Action e)
    {
        // All three flags must hold, so offline play is limited to the Chinese version build.
        if (isOffLine&&isChinese&&isVersion)
        {
            e();
        }
    }
    public static void ChineseNoVersion(Action e)
    {
        if (isChinese&&!isVersion)
        {
            e();
        }
    }
    public static void NoChinese(Action e)
    {
        if (!isChinese)
        {
            e();
        }
    }
    public static void LockLevelRedPagOpenWay(Action e)///normal && redpag
    {
        if (isLockLevelRedPag)
        {
            e();
        }
    }
    public static void LockInviteRedPagOpenWay(Action e)/// normal && redpag
    {
        // The invite route also requires WeChat sharing to be available.
        if (isLockInviteRedPag&&isWeChat)
        {
            e();
        }
    }
}
