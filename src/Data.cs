/*
 * Holds the player's save state in the Data singleton, persists it as an encrypted JSON file, and
 * chooses between the local and the network save at startup. CreatGameData must run first: it
 * loads the chosen PlayerData into Data's fields and starts the timer that restores power. Most
 * property setters save right away or dispatch refreshCoin. Power runs a ten-minute cooldown
 * through powertime and lockPowerAdd. Glod caps the coins it reports according to Redpaglevel, and
 * GameLevel switches to repeatlevel once gameLevel exceeds the picture total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
///本地存档数据
/// </summary>
public class PlayerData
{
    public int gameLevel; //关卡
    public int repeatLevel;///关卡如果超出了图片总数时重复的时的关卡
    public double glod; //金币
    public int redpagNum;//每次获得红包，红包数量+1
    public int figureId;//一个唯一的数值，提供给自己模式使用，避免出现重复情况
    public DateTime time; //此刻 ,强制保存
    public int power; //体力
    public DateTime powerTime; //体力时间
    public bool isLock;// 锁定体力CD
    public int redPagLevel = 1; //这是体现金额的  如果没有对应红包的级别则不显示 餐 饮 乐 安
    /// <summary>
    /// The defaults are used for a brand-new player and also whenever no save of a given kind
    /// exists. time stays at its default value, so any real save counts as newer.
    /// </summary>
    public PlayerData() //初始化
    {
        repeatLevel = 0;
        gameLevel = 1;
        power = 5;
        redPagLevel = 1;
        redpagNum = 1;
        // Unity's integer Random.Range excludes the maximum, so the id lies between 100000 and
        // 999998.
        figureId= UnityEngine.Random.Range(100000, 999999);
    }
    public PlayerData(int gameLevel,int repeatLevel,int power,DateTime time,DateTime powerTime,bool isLock,double glod,int redPagLevel,int redpagNum ,int figureId)
    {
        this.gameLevel=gameLevel;
        this.repeatLevel=repeatLevel;
        this.power=power;
        this.time=time;
        this.powerTime=powerTime;
        this.isLock=isLock;
        this.glod=glod;
        this.redPagLevel = redPagLevel;
        this.redpagNum = redpagNum;
        this.figureId = figureId;
    }
}
///<summary>
///网络存档数据
///</summary>
public class PlaySaveData
{
    public string gameLevel; //关卡
    public string power; //体力
    public string time; //体力时间
}

/// <summary>
/// One entry of the server save map; InjectPlayerData keeps only val and uses the key as the field
/// name.
/// </summary>
public class NetData
{
    public string val;
    public string time;
}

/// <summary>
/// 图素
/// </summary>
public class Pic
{
    public string URL1;
    public string URL2;
    public List<Point> Points;
}

/// <summary>
/// 坐标信息点
/// </summary>
public class Point
{
    /// <summary>
    /// The meaning of the four numbers depends on the caller, so the same type stores either a
    /// position or a size.
    /// </summary>
    public int PointX;//不同时候作为坐标点 x
    public int PointY;//不同时候作为坐标点 y 
    public int Width;//宽度
    public int Height;//高度
    public Point(int PointX,int PointY,int Width,int Height)
    {
        this.PointX = PointX;
        this.PointY = PointY;
        this.Width = Width;
        this.Height = Height;
    }

    public Point()
    {
    }
}
public class LocalPic
{
    public Sprite URL1;
    public Sprite URL2;
    public List<Point> Points;

    public LocalPic(Sprite URL1,Sprite URL2,List<Point> Points)
    {
        this.URL1 = URL1;
        this.URL2 = URL2;
        this.Points = Points;
    }
}
public class Data : MonoSingleton<Data>
{
    private string _path;
    public int redpagNum; //红包数量
    public int repeatlevel;///关卡如果超出了图片总数时重复的时的关卡
    public int gameLevel;
    private int redpaglevel;
    private PlayerData userinfo;
    private DateTime powertime;
    private bool lockPowerAdd;
    /// <summary>
    /// The path is built on first use because Application.persistentDataPath is read lazily rather
    /// than in a field initializer.
    /// </summary>
    public string _Path
    {
        get
        {
            if (_path == null)
            {
                _path = Application.persistentDataPath + "/playerData.json";
            }
            return _path;
        }
    }
    public int GameLevel
    {
        get
        {
            ///如果是自己模式的话
            if (MonoSingleton<PicControl>.Instance._Total < gameLevel)
            {
                return repeatlevel;
            }
            return gameLevel;
        }
        set
        {
            ///如果是自己模式的话
            if (MonoSingleton<PicControl>.Instance._Total < gameLevel)
            {
                repeatlevel = value;///直接走。
                return;
            }
            gameLevel = value;
        }
    }
    public int Redpaglevel { get { return redpaglevel; } set { redpaglevel = value; } }


    public void SaveLocal()
    {
        // SaveTime becomes the timestamp that CreatGameData later compares against the network
        // save, so every local save counts as newer than the server copy made before it.
        SaveTime = DateTime.Now;
        userinfo = new PlayerData(gameLevel, repeatlevel, power, saveTime, powertime, lockPowerAdd, glod, redpaglevel, redpagNum,FigureId);
        // Unity runs a coroutine up to its first yield inside StartCoroutine, so the file is
        // written before SaveLocal returns.
        StartCoroutine(SaveLocalAsync(userinfo, _Path));
    }
    public DateTime Powertime
    {
        get
        {
            return powertime;
        }
    }
    public bool LockPowerAdd { get { return lockPowerAdd; } set { lockPowerAdd = value; } }
    private int power;
    public int Power
    {
        get
        {
            return power;
        }
        set
        {
            // A value above 5 is not stored, but the setter still saves and dispatches
            // refreshCoin.
            if (value <= 5)
            {
                power = value;
            }
            // Reaching exactly 0 starts a ten-minute cooldown, but only when the previous one has
            // expired and no cooldown is pending. RefreshData then restores one point. In the
            // shown code, power is only regenerated this way, from zero.
            if (value == 0 && DateTime.Now > powertime && !MonoSingleton<Data>.Instance.lockPowerAdd)
            {
                MonoSingleton<Data>.Instance.lockPowerAdd = true;
                powertime = DateTime.Now.AddMinutes(10);
            }
            MonoSingleton<Data>.Instance.SaveLocal();
            GlobalEvent.DispatchEvent(EVT.refreshCoin);
        }
    }
    private LocalPic pics;
    public LocalPic Pics
    {
        get
        {
            if (pics == null)
            {
                // The picture set is loaded on first read and then cached; assigning null makes
                // the next read load it again.
                pics = MonoSingleton<PicControl>.Instance.ReadPic();
            }
            return pics;
        }
        set
        {
            pics = value;
        }
    }

    private float glod; //解决初始化没有的问题
    public float Glod {
        get
        {
            ///如果等级是  安乐		
            if (MonoSingleton<Data>.Instance.Redpaglevel == 1 && glod >= 99.99f)
            {
                return 99.99f;
            }
            ///如果等级是  乐		
            if (MonoSingleton<Data>.Instance.Redpaglevel == 2 && glod >= 199.99f)
            {
                return 199.99f;
            }
            ///如果等级是  饮		
            if (MonoSingleton<Data>.Instance.Redpaglevel == 3 && glod >= 499.99f)
            {
                return 499.99f;
            }
            //非红包模式
            if (MonoSingleton<Data>.Instance.Redpaglevel >= 4 && glod >= 999.99f)
            {
                return 999.99f;
            }

            return glod;
        }
        set
        {
            glod = value;
            // Every assignment increases redpagNum by one, even when the amount does not change.
            // The setter does not save, so the new coins are persisted by the next SaveLocal.
            redpagNum++;
            GlobalEvent.DispatchEvent(EVT.refreshCoin);
        }
    }
    private DateTime saveTime;
    public DateTime SaveTime { get { return saveTime; } set { saveTime = value; } }

    private int figureId;
    public int FigureId { get { return figureId; } }
    #region 离线数据存储部分
    /// <summary>
    /// 判断数据是近日保存的则保留  新的时间里是离线数据  旧的是游戏内删除 的
    /// </summary>
    /// <param name="_netTime">网络存档时间 用于获取字符串的</param>
    /// <param name="_localTime">本地存档时间</param>
    /// <returns></returns>
    public bool NetDataIsRecently(DateTime _netTime,DateTime _localTime)
    {
        // Only a strictly later network time wins; equal times keep the local save.
        if (_localTime < _netTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 读取本地存档文件
    /// </summary>
    /// <param name="localTime">本地存档时间</param>
    /// <returns></returns>
    public PlayerData ReadLoadData(out DateTime localTime)
    {
        PlayerData localResult;
        if (!File.Exists(_Path))
        {
            localResult = new PlayerData();
        }
        else
        {
            // The file holds Base64 ciphertext from DKCommonUtils.Encrypt, so it is decrypted
            // before the JSON is mapped back to PlayerData.
            localResult = JsonMapper.ToObject<PlayerData>(DKCommonUtils.Decrypt(File.ReadAllText(_Path, Encoding.UTF8)));
        }
        localTime = localResult.time;
        return localResult;
    }
    /// <summary>
    /// 处理用户信息，从字符串得到相应数据
    /// </summary>
    /// <param name="result"></param>
    /// <param name="NetTime">网络存档时间  ,这里是获取字符串的 从网络获取回来的数据</param>
    /// <returns></returns>
    public PlayerData ReadNetData(PlayerData result,out DateTime NetTime)
    {
        NetTime = result.time;
        return result;
    }
    /// <summary>
    /// 创建游戏数据
    /// </summary>
    /// <param name="isNet">是否有网络存档</param>
    /// <param name="result">网络数据  如果网络没有则为Null</param>
    public void CreatGameData(bool isNet,PlayerData result=null)
    {
        ///初始化本地存档时间和网络存档时间
        DateTime localTime = new DateTime(1970, 1, 1);
        // Both times start equal at 1970. When no network data is passed, NetTime stays there, and
        // the local save wins whenever a local file exists.
        DateTime NetTime = new DateTime(1970, 1, 1);

        bool hasLocalSave= File.Exists(_Path);
        if (!hasLocalSave)
        {
            MonoSingleton<MusicMgr>.Instance.NewGameMusicInit();
        }
        else
        {
            MonoSingleton<MusicMgr>.Instance.InitMusic();
        }

        PlayerData localResult = File.Exists(_Path) ? ReadLoadData(out localTime) : new PlayerData();
        
        PlayerData netResult = (result != null && isNet) ? ReadNetData(result,out NetTime) : new PlayerData();

        // With no local file, the network data is used even if it is only fresh defaults. When
        // isNet is false this yields a new PlayerData, which is a new game.
        PlayerData chosen = (NetDataIsRecently(NetTime, localTime))||(!hasLocalSave)? netResult : localResult;
        gameLevel = chosen.gameLevel;
        repeatlevel = chosen.repeatLevel;
        power = chosen.power;
        SaveTime = chosen.time;
        lockPowerAdd = chosen.isLock;
        powertime = chosen.powerTime;
        // Coins are kept as a float in Data but saved as a double in PlayerData.
        glod = (float)chosen.glod;
        redpagNum = chosen.redpagNum;
        redpaglevel = chosen.redPagLevel;
        figureId = chosen.figureId;

        MonoSingleton<NetSys>.Instance.NetworkPing(() =>
        {
            MonoSingleton<PicControl>.Instance.InitPicQueue();
        });
        // RefreshData is registered with a 0.1-second interval timer so that the power cooldown is
        // checked continually.
        Timer.CallBackOfIntervalTimer(0.1f, RefreshData);
    }
    
    private void RefreshData(object[] objs)
    {
        // Clearing the lock before adding the point matters because the Power setter saves
        // immediately; the saved isLock is therefore already false.
        if (MonoSingleton<Data>.Instance.Powertime < DateTime.Now && MonoSingleton<Data>.Instance.LockPowerAdd)
        {
            MonoSingleton<Data>.Instance.LockPowerAdd = false;
            MonoSingleton<Data>.Instance.Power += 1;
        }
    }


    IEnumerator SaveNetAsync(PlaySaveData data, string _Path)
    {
        string dataNetJson = JsonMapper.ToJson(data);
        MonoSingleton<NetSys>.Instance.SaveData(dataNetJson);
        yield return null;
    }

    IEnumerator SaveLocalAsync(PlayerData data, string _Path)
    {
        // Encrypting before writing means ReadLoadData can only read files produced by this
        // method.
        string dataJson = DKCommonUtils.Encrypt(JsonMapper.ToJson(data));
        File.WriteAllText(_Path, dataJson, Encoding.UTF8);
        yield return null;
    }
    #endregion
}
