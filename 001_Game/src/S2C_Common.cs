/*
 * Decodes two module-11 replies, each a single field after the base fields: a signed-byte result
 * for protocol 2822 or a 32-bit msg_id for protocol 2820.
 */
using System;

public class Proto_S2C_Common_Exchange_cdkey : ProtoBase {
    public sbyte result;
    public Proto_S2C_Common_Exchange_cdkey(){
		m_ModId = 11;
		m_MsgId = 6;
		m_ProtoId = 2822;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        // result spans -128 to 127 as a signed byte.
        result = kByte.ReadByte();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
public class Proto_S2C_Common_Send_info : ProtoBase {
    public Int32 msg_id;
    public Proto_S2C_Common_Send_info(){
		m_ModId = 11;
		m_MsgId = 4;
		m_ProtoId = 2820;
	}
	public override void read(Engine.ByteArray kByte){
		base.read(kByte);
        msg_id = kByte.ReadInt();
    }

    public static string FULL_NAME = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
}
