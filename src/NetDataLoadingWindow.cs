/*
 * Window with no behavior of its own; opening and refreshing do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NetDataLoadingWindow : UIWindowBase
{
    public override void OnOpen()
    {
    }

    public override void OnRefresh()
    {

    }
}
