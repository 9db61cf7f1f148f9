/*
 * Decodes an arena state reply. After the base header it reads fightNum, awardTime, myRank,
 * freeFightNum and fightCdTime, then two counted lists of players and reports, and finally
 * awardRank. The fields are read strictly in this order, which has to match the layout the sender
 * used.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using Protocol;

public class Proto_S2C_Arena_RetArenaInfo : ProtoBase 

{







 public static string FULL_NAME = MethodBase.GetCurrentMethod().DeclaringType.FullName;

	 public sbyte fightNum; public int awardTime; public int myRank; public sbyte freeFightNum; public int fightCdTime;  public List<Proto_arenaplayer> playerlist  = new List<Proto_arenaplayer>();  public List<Proto_arenareport> reportlist  = new List<Proto_arenareport>(); public int awardRank; 
	public Proto_S2C_Arena_RetArenaInfo()
	{
		m_ModId = 23;
		m_MsgId = 2;
		m_ProtoId = 5890;
	}
	
	public override void read(ByteArray kByte)
	{
		base.read(kByte);
		fightNum =kByte.ReadByte();
		awardTime =kByte.ReadInt();
		myRank =kByte.ReadInt();
		freeFightNum =kByte.ReadByte();
		fightCdTime =kByte.ReadInt();
		short playerlistCount =kByte.ReadShort();
		int playerlistIndex = 0;
		// Each player entry is a fresh object that reads its own fields and is then appended. A
		// count of zero leaves the list unchanged.
		for(;playerlistIndex<playerlistCount;playerlistIndex++){
			Proto_arenaplayer playerlist_item = new Proto_arenaplayer();
			playerlist_item.read(kByte);
			 playerlist.Add(playerlist_item);
		}
		short reportlistCount =kByte.ReadShort();
		int reportlistIndex = 0;
		for(;reportlistIndex<reportlistCount;reportlistIndex++){
			Proto_arenareport reportlist_item = new Proto_arenareport();
			reportlist_item.read(kByte);
			 reportlist.Add(reportlist_item);
		}
		// awardRank comes after both lists, so it is reached only once every player and report
		// entry has been consumed.
		awardRank =kByte.ReadInt();
	}
}
