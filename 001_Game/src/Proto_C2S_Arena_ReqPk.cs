/*
 * Builds the module 23, message 5 request, which appends roleId as an int after the base output;
 * its id 5893 is 23 * 256 + 5.
 */
using Engine;
using Engine.Utility;

/// <summary>
///挑战
/// </summary>
public class Proto_C2S_Arena_ReqPk : ProtoBase
{
    //目标
	public int roleId;
    public Proto_C2S_Arena_ReqPk()
    {
       m_ModId = 23;
       m_MsgId = 5;
       m_ProtoId = 5893;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(roleId);
    }
}
