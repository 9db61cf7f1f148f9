/*
 * Builds the module 1, message 1 request, which writes thirteen string fields back to back after
 * the base output. Its id 257 is 1 * 256 + 1.
 */
using Engine;
using Engine.Utility;

/// <summary>
///登陆请求
/// </summary>
public class Proto_C2S_Login_Login : ProtoBase
{
    //平台标识
	public string platform;
    //账号
	public string acc;
    //唯一标识
	public string uid;
    //透传参数
	public string ext;
    //设备id
	public string did;
    //游戏版本号
	public string game_version;
    //客户端系统
	public string os;
    //系统版本号
	public string os_version;
    //设备描述
	public string device;
    //设备型号
	public string device_type;
    //屏幕密度
	public string screen;
    //运营商标志
	public string mno;
    //网络运营商名字
	public string nm;
    public Proto_C2S_Login_Login()
    {
       m_ModId = 1;
       m_MsgId = 1;
       m_ProtoId = 257;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    // The strings follow the field declarations one for one, from platform through nm. A field
    // added or moved must be placed at the matching spot in this sequence, because nothing but
    // position tells the reader which string is which.
    kByte.WriteString(platform);
    kByte.WriteString(acc);
    kByte.WriteString(uid);
    kByte.WriteString(ext);
    kByte.WriteString(did);
    kByte.WriteString(game_version);
    kByte.WriteString(os);
    kByte.WriteString(os_version);
    kByte.WriteString(device);
    kByte.WriteString(device_type);
    kByte.WriteString(screen);
    kByte.WriteString(mno);
    kByte.WriteString(nm);
    }
}
