/*
 * Sends a scene sync request: after the base header it writes the short sceneProto, then the end
 * position as three floats in X, Y, Z order.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Scene_Sync_city:ProtoBase
{
	 public short sceneProto;public float endX;public float endY;public float endZ; 
	public Proto_C2S_Scene_Sync_city()
	{
		m_ModId = 2;
		m_MsgId = 5;
		m_ProtoId = 517;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteShort(sceneProto);
		kByte.WriteFloat(endX);
		kByte.WriteFloat(endY);
		kByte.WriteFloat(endZ);
	}
}
