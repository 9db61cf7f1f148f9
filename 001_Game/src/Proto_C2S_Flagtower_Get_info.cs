/*
 * Builds the module 17, message 7 request, which has no body beyond the base output; its id 4359
 * is 17 * 256 + 7.
 */
using Engine;
using Engine.Utility;

/// <summary>
///获取插旗塔信息
/// </summary>
public class Proto_C2S_Flagtower_Get_info : ProtoBase
{
    public Proto_C2S_Flagtower_Get_info()
    {
       m_ModId = 17;
       m_MsgId = 7;
       m_ProtoId = 4359;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
