/*
 * Builds the module 17, message 23 request, which appends tower_gid as an int after the base
 * output; its id 4375 is 17 * 256 + 23.
 */
using Engine;
using Engine.Utility;

/// <summary>
///占领终止
/// </summary>
public class Proto_C2S_Flagtower_Read_break : ProtoBase
{
    //插旗塔id
	public int tower_gid;
    public Proto_C2S_Flagtower_Read_break()
    {
       m_ModId = 17;
       m_MsgId = 23;
       m_ProtoId = 4375;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(tower_gid);
    }
}
