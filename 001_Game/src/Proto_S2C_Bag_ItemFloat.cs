/*
 * Decodes three values after the base header: the int protoId, then the shorts num and opcode. The
 * payload field protoId is distinct from the inherited m_ProtoId.
 */
using UnityEngine;
using System.Reflection;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Bag_ItemFloat : ProtoBase 

{




 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public int protoId; public short num; public short opcode; 
	public Proto_S2C_Bag_ItemFloat()
	{
		m_ModId = 4;
		m_MsgId = 13;
		m_ProtoId = 1037;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		protoId =kByte.ReadInt();
		num =kByte.ReadShort();
		opcode =kByte.ReadShort();
	}
}
