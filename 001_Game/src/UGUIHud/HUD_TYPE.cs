using UnityEngine;

namespace UGUIHud
{
	public enum HUD_TYPE
	{
		NORMAL = 0,			//普通HUD
		MAINROLE_IN_CITY,	//主角-城镇
		MAINROLE_IN_DUNGEON,//主角-副本
		TEAMMATE,			//队友
		PLAYER_IN_CITY,		//其他玩家-城镇
		PLAYER_IN_DUNGEON,	//其他玩家-副本
		ENEMY,				//敌方玩家
		MONSTER,			//怪物
		NPC,				//Npc
		PET,				//宠物
		BOSS,
	}
}
