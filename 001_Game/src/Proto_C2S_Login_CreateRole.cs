/*
 * Builds the module 1, message 6 request: platform, acc, roleProto as one byte, then roleName. Its
 * id 262 is 1 * 256 + 6.
 */
using Engine;
using Engine.Utility;

/// <summary>
///创建角色
/// </summary>
public class Proto_C2S_Login_CreateRole : ProtoBase
{
    //平台标识  
	public string platform;
    //平台账号
	public string acc;
    //角色原形编号
	public sbyte roleProto;
    //角色名字
	public string roleName;
    public Proto_C2S_Login_CreateRole()
    {
       m_ModId = 1;
       m_MsgId = 6;
       m_ProtoId = 262;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    // The two strings, the byte and the final string are written in declaration order, and that
    // order is the layout on the wire.
    kByte.WriteString(platform);
    kByte.WriteString(acc);
    kByte.WriteByte(roleProto);
    kByte.WriteString(roleName);
    }
}
