/*
 * Decodes one arena fight result: roleId, myRank, freeFightNum and fightCdTime, then a single
 * report read into the preallocated report object, then awardRank. It carries one report where the
 * full arena info reply carries a counted list.
 */
using UnityEngine;
using System.Reflection;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Arena_SingleReport : ProtoBase 

{






 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public int roleId; public int myRank; public sbyte freeFightNum; public int fightCdTime;  public Proto_arenareport report = new Proto_arenareport(); public int awardRank; 
	public Proto_S2C_Arena_SingleReport()
	{
		m_ModId = 23;
		m_MsgId = 10;
		m_ProtoId = 5898;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		roleId =kByte.ReadInt();
		myRank =kByte.ReadInt();
		freeFightNum =kByte.ReadByte();
		fightCdTime =kByte.ReadInt();
		report.read(kByte);
		awardRank =kByte.ReadInt();
	}
}
