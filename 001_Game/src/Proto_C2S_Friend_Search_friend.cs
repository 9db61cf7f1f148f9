/*
 * Builds the module 6, message 5 request, which writes roleName as a string after the base output;
 * its id 1541 is 6 * 256 + 5.
 */
using Engine;
using Engine.Utility;

/// <summary>
///查找好友
/// </summary>
public class Proto_C2S_Friend_Search_friend : ProtoBase
{
    //角色名字
	public string roleName;
    public Proto_C2S_Friend_Search_friend()
    {
       m_ModId = 6;
       m_MsgId = 5;
       m_ProtoId = 1541;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteString(roleName);
    }
}
