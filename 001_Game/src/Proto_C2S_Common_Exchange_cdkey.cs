/*
 * Builds the module 11, message 5 request, which writes the cdkey string after the base output;
 * its id 2821 is 11 * 256 + 5.
 */
using Engine;
using Engine.Utility;

/// <summary>
///请求兑换cdkey
/// </summary>
public class Proto_C2S_Common_Exchange_cdkey : ProtoBase
{
    //cdkey
	public string cdkey;
    public Proto_C2S_Common_Exchange_cdkey()
    {
       m_ModId = 11;
       m_MsgId = 5;
       m_ProtoId = 2821;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteString(cdkey);
    }
}
