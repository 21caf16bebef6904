/*
 * Builds the share card. Start registers CaptrueScreen on the "QR1" event. GetShare loads the QR
 * image from NetSys.QRPath into the card, sets the player's nickname, and starts loading the
 * avatar with the "QR1" key. CaptrueScreen hands the capture to NetSys.OnClickCapture.
 */
using System.IO;
using UnityEngine;


public class RedShare : MonoSingleton<RedShare>
{
    public Camera _camera;
    private void CaptrueScreen(object[] objs)
    {
        MonoSingleton<NetSys>.Instance.OnClickCapture();
    }
    void Start()
    {
        // The registration must happen before GetShare, because the avatar request passes the same
        // "QR1" name.
        GlobalEvent.AddEvent("QR1", CaptrueScreen, false);
    }
    public void GetShare()
    {
        FileStream fileStream = new FileStream(MonoSingleton<NetSys>.Instance.QRPath, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        //创建文件长度缓冲区
        byte[] bytes = new byte[fileStream.Length];
        //读取文件
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        //关闭文件流
        fileStream.Close();
        //释放文件资源
        fileStream.Dispose();
        fileStream = null;
        // LoadImage replaces the placeholder size with the image's own size; the sprite below
        // still uses the fixed 128 by 128 rect.
        Texture2D tex = new Texture2D(128, 128);
        tex.LoadImage(bytes);

        //设置昵称
        transform.Find("ShareCanvas/BG/NameTxt").GetComponent<UnityEngine.UI.Text>().text = MonoSingleton<NetSys>.Instance.userInfo.nickname;

        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f));
        transform.Find("ShareCanvas/BG/QRImg").GetComponent<UnityEngine.UI.Image>().sprite = sprite;

        ///获取玩家头像
        StartCoroutine(MonoSingleton<NetTool>.Instance.GetImage(MonoSingleton<NetSys>.Instance.userInfo.avatarurl, transform.Find("ShareCanvas/BG/userMask/UserImg").GetComponent<UnityEngine.UI.Image>(), "QR1"));
    }
}
