/*
 * Start loading screen that, on each open, sets BG to the Chinese or English title sprite
 * according to PlayStutes.isChinese.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NetLongdingStartWindow : UIWindowBase
{
    public override void OnOpen()
    {
       
        GetImage("BG").sprite = ResourceManager.Load<Sprite>(PlayStutes.isChinese ? "home-title" : "home-title-en");
    }
    public override void OnRefresh()
    {

    }
}
