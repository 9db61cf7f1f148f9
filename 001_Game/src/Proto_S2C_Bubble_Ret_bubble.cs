/*
 * Decodes the reply with protocol id 3841 (module 15, message 1): after the base fields, one
 * 16-bit value lands in btype.
 */
using System;

public class Proto_S2C_Bubble_Ret_bubble : ProtoBase {
    public Int16 btype;
    public Proto_S2C_Bubble_Ret_bubble(){
		m_ModId = 15;
		m_MsgId = 1;
		m_ProtoId = 3841;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        btype = kByte.ReadShort();
		}

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
