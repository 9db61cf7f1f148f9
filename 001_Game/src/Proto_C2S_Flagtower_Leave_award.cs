/*
 * Builds the module 17, message 6 request, which writes nothing after the base output; its id 4358
 * is 17 * 256 + 6.
 */
using Engine;
using Engine.Utility;

/// <summary>
///脱离插旗塔，领取奖励
/// </summary>
public class Proto_C2S_Flagtower_Leave_award : ProtoBase
{
    public Proto_C2S_Flagtower_Leave_award()
    {
       m_ModId = 17;
       m_MsgId = 6;
       m_ProtoId = 4358;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
