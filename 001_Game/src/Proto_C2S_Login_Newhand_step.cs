/*
 * Builds the module 1, message 98 request, which writes step as a short after the base output; its
 * id 354 is 1 * 256 + 98.
 */
using Engine;
using Engine.Utility;

/// <summary>
///提交新手断线步骤
/// </summary>
public class Proto_C2S_Login_Newhand_step : ProtoBase
{
    //步骤位置
	public short step;
    public Proto_C2S_Login_Newhand_step()
    {
       m_ModId = 1;
       m_MsgId = 98;
       m_ProtoId = 354;
    }
   public override void write(ByteArray kByte)
   {
       base.write(kByte);
    kByte.WriteShort(step);
    }
}
