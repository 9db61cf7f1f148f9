/*
 * Builds the module 12, message 32 request, which has no payload of its own; its id 3104 is 12 *
 * 256 + 32.
 */
using Engine;
using Engine.Utility;

/// <summary>
///推荐帮会
/// </summary>
public class Proto_C2S_Guild_Request_new_loop : ProtoBase
{
    public Proto_C2S_Guild_Request_new_loop()
    {
       m_ModId = 12;
       m_MsgId = 32;
       m_ProtoId = 3104;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    }
}
