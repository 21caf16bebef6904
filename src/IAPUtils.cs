/*
 * Starts in-app purchases and restores by platform. iOS goes through __Internal externs and
 * Android through the Java pay method. Elsewhere the call is logged and a purchase is reported as
 * successful at once. Results reach the game through DKListener.IAPEvent.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// U3D与原生之间的互调类（内购相关）
/// </summary>
public class IAPUtils
{
#pragma warning disable
    [DllImport("__Internal")]
    private static extern void _purchaseProduct(int typeIdx);

    [DllImport("__Internal")]
    private static extern void _restoreProduct();
#pragma warning restore
    /// <summary>
    /// 购买物品
    /// </summary>
    /// <param name="typeIdx"></param>
    public static void PurchaseProduct(int typeIdx)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _purchaseProduct(typeIdx);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            ((AndroidJavaObject)new AndroidJavaClass("org.cocos2dx.cpp.DKUtils")).CallStatic("pay", typeIdx);
        }
        else
        {
            Debug.LogFormat("购买物品：{0}", typeIdx);
            Debug.LogWarning("开发中自动触发购买成功回调（无延迟），实际在手机上会根据真正的购买情况触发！");
            // Whole seconds since the Unix epoch, truncated: a time 90.7 seconds past the epoch
            // gives 90. The event fires before PurchaseProduct returns.
            DKListener.OnPurchased(typeIdx, (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
        }
    }

    /// <summary>
    /// 恢复物品
    /// </summary>
    public static void RestoreProduct()
    {
        // Restoring is forwarded only on iOS; the Android branch is empty and elsewhere it is only
        // logged.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _restoreProduct();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            
        }
        else
        {
            Debug.Log("你触发了恢复购买功能！");
        }
    }
}
