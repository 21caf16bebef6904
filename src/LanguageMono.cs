/*
 * Runs once on Start to fit the UI to the language and to the PlayStutes flags. It collapses
 * objects with zero scale and zero sizeDelta rather than deactivating them. The state list holds
 * alternating pairs that are toggled by language. The flags are read only here, so a later change
 * to them has no effect on an object that has already started.
 */
using System.Collections.Generic;
using UnityEngine;


public class LanguageMono : MonoBehaviour
{
    public List<GameObject> ChineseUI;
    public List<GameObject> state;
    public List<GameObject> ChineseNoversion;
    public List<GameObject> MoneyObject;
    public List<GameObject> GameRedLock;
    public List<GameObject> RedPagLock;
    private bool isChinese;

    private void Start()
    {
        // Read from LanguageManager, while the later loops use PlayStutes.isChinese; only
        // ChineseUI and state follow this value.
        isChinese = LanguageManager.CurrentLanguage == SystemLanguage.ChineseSimplified;

        for (int i = 0; i < ChineseUI.Count; i++)
        {
            if (!isChinese)
            {
                ChineseUI[i].GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
                // Shrinks the rect itself as well as its drawn scale.
                ChineseUI[i].GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            }


        }
        //版本控制
        for (int i = 0; i < ChineseNoversion.Count; i++)
        {

            if (PlayStutes.isChinese && !PlayStutes.isVersion)
            {
                ChineseNoversion[i].GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
                ChineseNoversion[i].GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            }
        }

        for (int i = 0; i < MoneyObject.Count; i++)
        {
            // Money objects stay visible only when both isChinese and isVersion are set.
            if (!PlayStutes.isChinese || !PlayStutes.isVersion)
            {
                MoneyObject[i].GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
                MoneyObject[i].GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            }
        }

        for (int i = 0; i < GameRedLock.Count; i++)
        {

            if (!PlayStutes.isLockLevelRedPag)
            {
                GameRedLock[i].GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
                GameRedLock[i].GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            }
        }
        for (int i = 0; i < RedPagLock.Count; i++)
        {

            // Stays visible only with both the invite flag set and WeChat available.
            if (!PlayStutes.isLockInviteRedPag || !PlayStutes.isWeChat)
            {
                RedPagLock[i].GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
                RedPagLock[i].GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            }
        }

        for (int i = 0; i < state.Count; i++)
        {
            // Even indices show in Chinese and odd ones otherwise: in Chinese, index 0 stays
            // active and index 1 is hidden, and the reverse otherwise.
            if (((i % 2) == 1) == isChinese)
            {
                state[i].SetActive(false);

            }
            else {
                state[i].SetActive(true);
            }
        }


    }


}
