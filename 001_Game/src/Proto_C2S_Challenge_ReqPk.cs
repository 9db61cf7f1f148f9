/*
 * Builds the module 29, message 1 request, which appends sceneId as an int after the base output;
 * its id 7425 is 29 * 256 + 1.
 */
using Engine;
using Engine.Utility;

/// <summary>
///挑战
/// </summary>
public class Proto_C2S_Challenge_ReqPk : ProtoBase
{
    //挑战场景
	public int sceneId;
    public Proto_C2S_Challenge_ReqPk()
    {
       m_ModId = 29;
       m_MsgId = 1;
       m_ProtoId = 7425;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(sceneId);
    }
}
