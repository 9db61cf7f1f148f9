/*
 * Builds the module 12, message 5 request, which writes guild_id as an int after the base output;
 * its id 3077 is 12 * 256 + 5.
 */
using Engine;
using Engine.Utility;

/// <summary>
///加入帮会请求
/// </summary>
public class Proto_C2S_Guild_Join : ProtoBase
{
    //帮会id
	public int guild_id;
    public Proto_C2S_Guild_Join()
    {
       m_ModId = 12;
       m_MsgId = 5;
       m_ProtoId = 3077;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(guild_id);
    }
}
