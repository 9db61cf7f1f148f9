/*
 * Builds the module 17, message 25 request, which writes tower_gid and then forceid, each as an
 * int. Its id 4377 is 17 * 256 + 25.
 */
using Engine;
using Engine.Utility;

/// <summary>
///占领完成
/// </summary>
public class Proto_C2S_Flagtower_Read_done : ProtoBase
{
    //插旗塔id
	public int tower_gid;
    //阵营
	public int forceid;
    public Proto_C2S_Flagtower_Read_done()
    {
       m_ModId = 17;
       m_MsgId = 25;
       m_ProtoId = 4377;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(tower_gid);
    kByte.WriteInt(forceid);
    }
}
