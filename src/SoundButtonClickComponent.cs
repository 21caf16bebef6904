/*
 * Plays the OnclickButton sound through MusicMgr whenever the Button on this GameObject is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SoundButtonClickComponent : MonoBehaviour
{
	void Awake()
	{
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
	}

	void OnClick()
	{
        MonoSingleton<MusicMgr>.Instance.PlaySound("OnclickButton", false, 1f);
	}
}
