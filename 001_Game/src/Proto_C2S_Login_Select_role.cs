/*
 * Builds the module 1, message 3 request, which writes roleId as an int after the base output; its
 * id 259 is 1 * 256 + 3.
 */
using Engine;
using Engine.Utility;

/// <summary>
///选择角色
/// </summary>
public class Proto_C2S_Login_Select_role : ProtoBase
{
    //角色编号
	public int roleId;
    public Proto_C2S_Login_Select_role()
    {
       m_ModId = 1;
       m_MsgId = 3;
       m_ProtoId = 259;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    }
}
