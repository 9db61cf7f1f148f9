/*
 * Builds the module 20, message 1 request, which has no body beyond the base output; its id 5121
 * is 20 * 256 + 1.
 */
using Engine;
using Engine.Utility;

/// <summary>
///信息
/// </summary>
public class Proto_C2S_Pata_Get_info : ProtoBase
{
    public Proto_C2S_Pata_Get_info()
    {
       m_ModId = 20;
       m_MsgId = 1;
       m_ProtoId = 5121;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
