/*
 * Builds the module 20, message 2 request, which has no payload of its own; its id 5122 is 20 *
 * 256 + 2.
 */
using Engine;
using Engine.Utility;

/// <summary>
///挑战
/// </summary>
public class Proto_C2S_Pata_Pk : ProtoBase
{
    public Proto_C2S_Pata_Pk()
    {
       m_ModId = 20;
       m_MsgId = 2;
       m_ProtoId = 5122;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
