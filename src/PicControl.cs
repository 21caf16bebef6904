using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PicControl : MonoSingleton<PicControl>
{
    /// <summary>
    /// Holds ready levels in order; the front is always the next level after
    /// Data.Instance.GameLevel.
    /// </summary>
    Queue<LocalPic> picsData;
    int _QueueLeft;

    /// <summary>
    /// 一次预加载数量
    /// </summary>
    int _QueueSize = 3;

    public int _Total;


    private void Awake()
    {
        picsData = new Queue<LocalPic>();
    }

    bool _initLock;
    /// <summary>
    /// Fills the queue with _QueueSize levels one at a time; while _initLock is set, ReadPic does
    /// not request replacements.
    /// </summary>
    public void InitPicQueue()
    {
        picsData = new Queue<LocalPic>();
        _QueueLeft = _QueueSize;
        _initLock = true;
        MonoSingleton<NetSys>.Instance.GetToTal(GetTotal);
    }

    void GetTotal(ToTal tal)
    {
        _Total = tal.levels;
        StartCoroutine(GetNewPic());
    }
    //初始化_Total
    void _GetTotal(ToTal tal)
    {
        _Total = tal.levels;
    }

    IEnumerator GetNewPic()
    {
        Debug.Log(Data.Instance.GameLevel + ":" + picsData.Count);
        // Level number is current level plus queued count, e.g. level 5 with 2 queued fetches
        // level 7.
        MonoSingleton<NetSys>.Instance.GetNewPic(Data.Instance.GameLevel + picsData.Count, AddPicQueue);
        yield return null;
    }

    public LocalPic ReadPic()
    {
        // Throws on an empty queue; callers should check IsHavLoadData first.
        LocalPic localPic = picsData.Dequeue();
        if (!_initLock)
        {
            StartCoroutine(GetPic());
        }
        return localPic;
    }

    IEnumerator GetPic()
    {
        Debug.Log(Data.Instance.GameLevel + ":" + (picsData.Count + 1));
        // The +1 makes up for the item just dequeued, e.g. level 5 after reading with 2 left
        // fetches level 8.
        MonoSingleton<NetSys>.Instance.GetNewPic(Data.Instance.GameLevel + picsData.Count + 1, AddPicQueue);
        yield return null;
    }

    void AddPicQueue(Pic pic)
    {
        StartCoroutine(MonoSingleton<NetTool>.Instance.GetSprite(pic, AddSprite));
    }

    void AddSprite(LocalPic localPic)
    {
        picsData.Enqueue(localPic);
        // Counts only during initial fill; after it reaches 0 later adds keep decrementing and
        // take the else branch.
        _QueueLeft--;
        if (_QueueLeft > 0)
        {
            StartCoroutine(GetNewPic());
        }
        else
        {
            _initLock = false;
        }
    }
    float _askTime;
    /// <summary>
    /// An empty queue after the initial fill triggers one fetch for the current level, and reloads
    /// the total if it is still 0; the result arrives later, so this call still returns false.
    /// Calls within 10 s of that fetch wait for it instead of asking again; a fetch that never
    /// answers is asked again after that.
    /// </summary>
    public bool IsHavLoadData()
    {
        if (picsData.Count <= 0)
        {
            if (!_initLock && Time.time >= _askTime)
            {
                _askTime = Time.time + 10;
                if (_Total == 0)
                {
                    MonoSingleton<NetSys>.Instance.GetToTal(_GetTotal);
                }
                MonoSingleton<NetSys>.Instance.GetNewPic(Data.Instance.GameLevel + picsData.Count, AddPicQueue);
            }
        }
        return picsData.Count > 0;
    }
}
