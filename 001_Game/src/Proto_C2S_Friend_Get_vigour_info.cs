/*
 * Builds the module 6, message 8 request, which carries no fields of its own; its id 1544 is 6 *
 * 256 + 8.
 */
using Engine;
using Engine.Utility;

/// <summary>
///感情值信息
/// </summary>
public class Proto_C2S_Friend_Get_vigour_info : ProtoBase
{
    public Proto_C2S_Friend_Get_vigour_info()
    {
       m_ModId = 6;
       m_MsgId = 8;
       m_ProtoId = 1544;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
