/*
 * Builds the module 1, message 99 request, which writes the msg string after the base output; its
 * id 355 is 1 * 256 + 99.
 */
using Engine;
using Engine.Utility;

/// <summary>
///客户端错误上报
/// </summary>
public class Proto_C2S_Login_Client_error : ProtoBase
{
    //客户端错误信息
	public string msg;
    public Proto_C2S_Login_Client_error()
    {
       m_ModId = 1;
       m_MsgId = 99;
       m_ProtoId = 355;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteString(msg);
    }
}
