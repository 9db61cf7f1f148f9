/*
 * Builds the module 9, message 5 request, which writes voice_id as an int after the base output;
 * its id 2309 is 9 * 256 + 5.
 */
using Engine;
using Engine.Utility;

/// <summary>
///请求语音记录
/// </summary>
public class Proto_C2S_Chat_Get_voice_msg : ProtoBase
{
    //语音识别id
	public int voice_id;
    public Proto_C2S_Chat_Get_voice_msg()
    {
       m_ModId = 9;
       m_MsgId = 5;
       m_ProtoId = 2309;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteInt(voice_id);
    }
}
