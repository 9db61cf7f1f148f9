/*
 * Builds the module 4, message 10 request, which has no fields beyond the base output; its id 1034
 * is 4 * 256 + 10.
 */
using Engine;
using Engine.Utility;

/// <summary>
///整理背包
/// </summary>
public class Proto_C2S_Bag_Tidybag : ProtoBase
{
    public Proto_C2S_Bag_Tidybag()
    {
       m_ModId = 4;
       m_MsgId = 10;
       m_ProtoId = 1034;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
