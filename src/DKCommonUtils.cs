using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class DKCommonUtils
{
#if UNITY_IOS
	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern string _getAppVersion();

	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern bool _rate();
#else
	private static string _getAppVersion()
	{
		return "";
	}

	private static bool _rate()
	{
		return false;
	}
#endif

	#region IOS
#if UNITY_IOS
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _showLeaderboard ();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _saveToLeaderboard (UInt64 score, int typeIdx);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _share (float posX, float posY, string msg, bool useNormal);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool _canFeedback ();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _feedback ();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _copyToPasteboard (string str);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _scheduleLocalNotification (string str);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _scheduleLocalNotificationOnce (string key, string str, int time);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _cancelLocalNotification (string key);
#else
	private static void _showLeaderboard ()
	{
	}

	private static void _saveToLeaderboard (UInt64 score, int typeIdx)
	{
	}

	private static void _share (float posX, float posY, string msg, bool useNormal)
	{
	}

	private static bool _canFeedback ()
	{
		return false;
	}

	private static void _feedback ()
	{
	}

	private static void _copyToPasteboard (string str)
	{
	}

	private static void _scheduleLocalNotification (string str)
	{
	}

	private static void _scheduleLocalNotificationOnce (string key, string str, int time)
	{
	}

	private static void _cancelLocalNotification (string key)
	{
	}
#endif
	#endregion

	/// <summary>
	/// 加密
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static string Encrypt(string str)
	{
		var key = Encoding.UTF8.GetBytes("PLACEHOLDER_KEY!");
		var data = Encoding.UTF8.GetBytes(str);
		var rijndael = new RijndaelManaged();
		rijndael.Key = key;
		rijndael.Mode = CipherMode.ECB;
		rijndael.Padding = PaddingMode.PKCS7;
		var result = rijndael.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
		return Convert.ToBase64String(result, 0, result.Length);
	}

	/// <summary>
	/// 解密
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static string Decrypt(string str)
	{
		var key = Encoding.UTF8.GetBytes("PLACEHOLDER_KEY!");
		var data = Convert.FromBase64String(str);
		var rijndael = new RijndaelManaged();
		rijndael.Key = key;
		rijndael.Mode = CipherMode.ECB;
		rijndael.Padding = PaddingMode.PKCS7;
		var result = rijndael.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
		return Encoding.UTF8.GetString(result);
	}

	public static string GetAppVersion()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return _getAppVersion();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("org.cocos2dx.cpp.DKUtils");
			return jc.CallStatic<string>("getVersion");
		}
		else
		{
			return Application.version;
		}
	}

	public static bool Rate()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return _rate();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("org.cocos2dx.cpp.DKUtils");
			jc.CallStatic("skipMarket");
			return true;
		}
		else
		{
			Debug.Log("你触发了好评！");
			return true;
		}
	}

	public static void ShowLeaderboard()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_showLeaderboard();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{

		}
		else
		{
			Debug.Log("你想要显示排行榜！");
		}
	}

	public static void SaveToLeaderboard(ulong score, int typeIdx)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_saveToLeaderboard(score, typeIdx);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{

		}
		else
		{
			Debug.LogFormat("你向排行榜‘{0}’，提交了分数‘{1}’", typeIdx, score);
		}
	}

	public static void Share(float posX, float posY, string msg, bool useNormal)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_share(posX, posY, msg, useNormal);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("org.cocos2dx.cpp.DKUtils");
			jc.CallStatic("appShare", msg);
		}
		else
		{
			Debug.LogFormat("你点击屏幕‘{0}%’,‘{1}’%处，触发了{2}分享：{3}", posX * 100, posY * 100, useNormal ? "普通" : "定向", msg);
			Debug.LogWarning("开发中自动触发分享回调（无延迟），实际在手机上会等到用户真正选择了分享后才会触发分享回调！");
			DKListener.OnShared();
		}
	}

	public static bool CanFeedback()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return _canFeedback();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	public static void Feedback()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_feedback();
		}
		else if (Application.platform == RuntimePlatform.Android)
		{

		}
		else
		{
			Debug.Log("你触发了反馈功能！");
		}
	}

	public static void CopyToPasteboard(string str)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_copyToPasteboard(str);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jo = new AndroidJavaClass("org.cocos2dx.cpp.DKUtils");
			jo.CallStatic("setClipboard", str);
		}
		else
		{
			Debug.LogFormat("复制内容到剪切板：{0}", str);
		}
	}

	public static void ScheduleLocalNotification(string str)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_scheduleLocalNotification(str);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jo = new AndroidJavaClass("org.cocos2dx.cpp.DKUtils");
			jo.CallStatic("scheduleLocalNotification", str);
		}
		else
		{
			Debug.LogFormat("注册定期推送，内容：{0}", str);
		}
	}

	/// <summary>
	/// 一次性推送
	/// </summary>
	/// <param name="key">此次推送的id</param>
	/// <param name="str">表述内容</param>
	/// <param name="time">过多少秒后推送</param>
	public static void ScheduleLocalNotificationOnce(string key, string str, int time)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_scheduleLocalNotificationOnce(key, str, time);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jo = new AndroidJavaClass("org.cocos2dx.cpp.DKUtils");
			jo.CallStatic("scheduleLocalNotification", str);
		}
		else
		{
			Debug.LogFormat("注册一次性推送，标示：{0}，等待：{1}秒，内容：{2}", key, time, str);
		}
	}

	public static void cancelLocalNotification(string key)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_cancelLocalNotification(key);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{

		}
		else
		{
			Debug.LogFormat("取消一次性推送，标示：{0}", key);
		}
	}
}
