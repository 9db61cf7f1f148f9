/*
 * Builds the module 20, message 4 request, which writes hp and then max_hp, each as an int. Its id
 * 5124 is 20 * 256 + 4.
 */
using Engine;
using Engine.Utility;

/// <summary>
///同步BOSS血
/// </summary>
public class Proto_C2S_Pata_Sync_boss_hp : ProtoBase
{
    //当前血
	public int hp;
    //最大血
	public int max_hp;
    public Proto_C2S_Pata_Sync_boss_hp()
    {
       m_ModId = 20;
       m_MsgId = 4;
       m_ProtoId = 5124;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(hp);
    kByte.WriteInt(max_hp);
    }
}
