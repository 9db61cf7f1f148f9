/*
 * Builds the module 20, message 3 request, which writes only the base output; its id 5123 is 20 *
 * 256 + 3.
 */
using Engine;
using Engine.Utility;

/// <summary>
///重置(重置后不再通关)
/// </summary>
public class Proto_C2S_Pata_Reset : ProtoBase
{
    public Proto_C2S_Pata_Reset()
    {
       m_ModId = 20;
       m_MsgId = 3;
       m_ProtoId = 5123;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
