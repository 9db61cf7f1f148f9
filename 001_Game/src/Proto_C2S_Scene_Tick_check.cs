/*
 * Sends two ints after the base header, csend first and then ssend. The order of the two writes
 * defines the wire layout.
 */
using UnityEngine;
using Engine;
using Engine.Utility;

public class Proto_C2S_Scene_Tick_check:ProtoBase
{
	 public int csend;public int ssend; 
	public Proto_C2S_Scene_Tick_check()
	{
		m_ModId = 2;
		m_MsgId = 26;
		m_ProtoId = 538;
	}
	
	public override void write(ByteArray kByte)
	{
		base.write(kByte);
		kByte.WriteInt(csend);
		kByte.WriteInt(ssend);
	}
}
