/*
 * Builds the module 23, message 6 request, which writes only the base output; its id 5894 equals
 * 23 * 256 + 6.
 */
using Engine;
using Engine.Utility;

/// <summary>
///增加剩余挑战次数
/// </summary>
public class Proto_C2S_Arena_ReqAddFightNum : ProtoBase
{
    public Proto_C2S_Arena_ReqAddFightNum()
    {
       m_ModId = 23;
       m_MsgId = 6;
       m_ProtoId = 5894;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
