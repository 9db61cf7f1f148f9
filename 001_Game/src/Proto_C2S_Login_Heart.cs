/*
 * Builds the module 1, message 100 request, which has no body beyond the base output; its id 356
 * is 1 * 256 + 100.
 */
using Engine;
using Engine.Utility;

/// <summary>
///前端发送的心跳包
/// </summary>
public class Proto_C2S_Login_Heart : ProtoBase
{
    public Proto_C2S_Login_Heart()
    {
       m_ModId = 1;
       m_MsgId = 100;
       m_ProtoId = 356;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
