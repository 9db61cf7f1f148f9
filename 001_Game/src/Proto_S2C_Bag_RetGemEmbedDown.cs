/*
 * Decodes one signed byte into ret after the base header. The ids are module 4, message 33 and
 * protocol 1057.
 */
using UnityEngine;
using System.Reflection;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Bag_RetGemEmbedDown : ProtoBase 

{




 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public sbyte ret; 
	public Proto_S2C_Bag_RetGemEmbedDown()
	{
		m_ModId = 4;
		m_MsgId = 33;
		m_ProtoId = 1057;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		ret =kByte.ReadByte();
	}
}
