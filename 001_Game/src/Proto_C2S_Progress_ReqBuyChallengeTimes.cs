/*
 * Builds the module 7, message 4 request, which writes scene_id as an int after the base output;
 * its id 1796 is 7 * 256 + 4.
 */
using Engine;
using Engine.Utility;

/// <summary>
///购买场景挑战次数
/// </summary>
public class Proto_C2S_Progress_ReqBuyChallengeTimes : ProtoBase
{
    //场景id
	public int scene_id;
    public Proto_C2S_Progress_ReqBuyChallengeTimes()
    {
       m_ModId = 7;
       m_MsgId = 4;
       m_ProtoId = 1796;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(scene_id);
    }
}
