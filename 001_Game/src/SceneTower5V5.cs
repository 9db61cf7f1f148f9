/*
 * Runs the client side of a two-camp 5v5 tower battle by keeping three tables in step with server
 * messages: team data by camp, member data by role id, and carrier-tower data by entity gid.
 * InitGameObjectInScene creates the red and blue teams, then asks the server for the roster and
 * the base state. The rosters fill the teams and members, spawn robot players and set the
 * guard-tower levels. Kill and read messages update the members. Each tick then sums kills and
 * deaths per team and pushes both teams to the battle UI. A victory message stops the match and
 * opens the result UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;
using Engine.Utility;

public class SceneTower5V5 : ScenePVP
{
	/// <summary>
	/// Keyed by camp. Holds only the red and blue teams that InitGameObjectInScene creates.
	/// </summary>
	public Dictionary<int, Tower5v5TeamData> _dictTeams;		//call by init
	/// <summary>
	/// Keyed by role id. New roles are added only while fewer than 10 are stored.
	/// </summary>
	public Dictionary<int, Tower5v5MemberData> _dictMembers;
	/// <summary>
	/// Keyed by the carrier tower's entity gid, not by camp. Entries are added in
	/// Add5v5CarrierTower.
	/// </summary>
	public Dictionary<int, Tower5v5CarrierTowerData> _dictCarrierTowers;

	public SceneTower5V5()
	{
		_dictTeams = new Dictionary<int, Tower5v5TeamData>();
		_dictMembers = new Dictionary<int, Tower5v5MemberData>();
		_dictCarrierTowers = new Dictionary<int, Tower5v5CarrierTowerData>();
	}

	//InitGameObjectInScene
	private void InitTower5v5Teams(int camp)
	{
		// The team starts with an empty members array. Because of this, the first roster message
		// for the team counts as the first in InitTeamInfo.
		Tower5v5TeamData teamData = new Tower5v5TeamData();
		teamData.camp = camp;
		teamData.kills = 0;
		teamData.dies = 0;
		teamData.lv = 0;
		teamData.members = new int[0];
		teamData.guardTowers = new List<int>();
		teamData.carrierTowers = new List<int>();

		// Dictionary.Add throws if the camp is already present, so this can only run again after
		// destory has cleared the table.
		_dictTeams.Add(camp, teamData);
	}

	protected override void InitGameObjectInScene()
	{
		// Both teams are created before the base initialisation runs, so the tower overrides and
		// the roster handler can find them by camp.
		InitTower5v5Teams(Tower5v5TeamType.RED);
		InitTower5v5Teams(Tower5v5TeamType.BLUE);

		base.InitGameObjectInScene();

		// The two requests ask for the roster and the base state. Their replies arrive through the
		// listeners registered in AddListener.
		Proto_C2S_Robbase_Rob_info msg1 = new Proto_C2S_Robbase_Rob_info();
		Engine.NetSocketManager.Instance.SendMessage(msg1);

		Proto_C2S_Robbase_Get_info msg2 = new Proto_C2S_Robbase_Get_info();
		Engine.NetSocketManager.Instance.SendMessage(msg2);
	}

	protected override void AddListener()
	{
		base.AddListener();
		m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Robbase_Rob_info, On_S2C_Robbase_Rob_info);
		m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Robbase_Base_info, On_S2C_Robbase_Base_info);
		m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Robbase_Kill_change, On_S2C_Robbase_Kill_change);
		m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Robbase_Read_begin, On_S2C_Robbase_Read_begin);
		m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Robbase_Read_break, On_S2C_Robbase_Read_break);
		m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Robbase_Victory, On_S2C_Robbase_Victory);
		m_protoMediator.AddCmdListener(ProtoMap.ID_S2C_Robbase_Leave_award, On_S2C_Robbase_Leave_award);
	}

	/// <summary>
	/// Unregisters exactly the seven commands that AddListener registers.
	/// </summary>
	protected override void RemoveListener()
	{
		base.RemoveListener();
		m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Robbase_Rob_info);
		m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Robbase_Base_info);
		m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Robbase_Kill_change);
		m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Robbase_Read_begin);
		m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Robbase_Read_break);
		m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Robbase_Victory);
		m_protoMediator.RemoveCmdListener(ProtoMap.ID_S2C_Robbase_Leave_award);
	}

	#region network packet handle
	private void On_S2C_Robbase_Rob_info(ProtoBase proto)
	{
		Proto_S2C_Robbase_Rob_info robinfo = proto as Proto_S2C_Robbase_Rob_info;
		// Each side is matched to a local team by its force value. A side whose force is neither
		// red nor blue is ignored.
		InitTeamInfo(robinfo.sideA);
		InitTeamInfo(robinfo.sideB);
	}

	private void InitTeamInfo(Proto_p_5v5_team teamInfo)
	{
		Tower5v5TeamData team;
		if (_dictTeams.TryGetValue(teamInfo.force, out team))
		{
			// A level is set only when the roster grows. The first message always counts as
			// growth, because the stored array starts empty. For example, 5 members against 0
			// stored gives true. A later roster of the same size gives false.
			bool isFirst = teamInfo.members.Count > team.members.Length;
			int lvTotal = 0;
			int myGid = EntityMainRole.Instance.gid;
			// The member list is rebuilt from scratch on every message, so a member dropped by the
			// server also disappears from the team.
			team.members = new int[teamInfo.members.Count];
			if (teamInfo.members.Count > 5)
			{
				Debug.LogError("5v5队伍人数大于5！");
			}
			for (int i = 0; i < teamInfo.members.Count; ++i)
			{
				Proto_p_5v5_member proto = teamInfo.members[i];
				if (_dictMembers.Count <= 10)
				{
					#region member information data
					Tower5v5MemberData data = new Tower5v5MemberData();
					data.camp = teamInfo.force;
					data.roleId = proto.roleId;
					data.roleLv = proto.lv;
					data.roleName = proto.roleName;
					data.btscore = proto.btscore;

					// A known role is overwritten with the fresh data, which also resets its kill,
					// death and read state. An unknown role is stored only while the table holds
					// fewer than 10 entries.
					if (_dictMembers.ContainsKey(data.roleId))
					{
						_dictMembers[data.roleId] = data;
					}
					else
					{
						if (_dictMembers.Count < 10)
						{
							_dictMembers.Add(data.roleId, data);
						}
                    }

					// A member that carries machine info is a robot. It is spawned as an entity
					// from the first machine-info entry.
					if (proto.machineInfo.Count > 0)
					{
						data.type = Tower5v5MemberType.ROBOT;
						//robot --> player
						AddTower5v5RobotPlayer(proto.machineInfo[0]);
					}
					else
					{
						if (data.roleId == myGid)
						{
							data.type = Tower5v5MemberType.ROLE;
						}
						else
						{
							data.type = Tower5v5MemberType.PLAYER;
						}
					}
					#endregion member information data
				}

				team.members[i] = proto.roleId;
				lvTotal += proto.lv;
			}

			if (isFirst)
			{
				// The team level is the integer mean of the member levels. For example, levels 30,
				// 32, 34, 36 and 38 give 170 / 5 = 34. A roster with no members never reaches this
				// line, because isFirst is false when the count is 0.
				team.lv = lvTotal / teamInfo.members.Count;
				InitBaseTowerAttr(team.camp, team.lv);
			}
		}
	}

	private void AddTower5v5RobotPlayer(Proto_p_machine_info machineInfo)
	{
		// A robot is spawned only if no entity with its role id exists yet, so repeated rosters do
		// not duplicate it.
		if (EntityManager.Instance.GetEntity(machineInfo.human_obj.roleId) == null)
		{
		    Vector3 pos = Vector3.zero;
		  	pos.Set(machineInfo.human_obj.posX, machineInfo.human_obj.posY, machineInfo.human_obj.posZ);
		  	EntityRobotPlayer5V5 p = AddObj((int)eEntityType.ROBOTPLAYER_5V5, machineInfo.human_obj.career, pos, machineInfo.human_obj.force, 0, 0, 0, 0, machineInfo.human_obj.roleId, "", 0) as EntityRobotPlayer5V5;
		  	// Data is applied in this sequence: model preparation, model data, attributes, then
		  	// skills, finishing with OnDataInitiated.
		  	p.BeforeUpdateDataModel();
		  	p.UpdateDataModel(machineInfo.human_obj);
		  	p.InitPlayerAttrs(machineInfo.attrFixed, machineInfo.attrPercent);
		  	p.SetSkillInfoList(machineInfo.skill_info);
		  	p.OnDataInitiated();
		}
	}

	private void InitBaseTowerAttr(int camp, int lv)
	{
		// Re-levels every guard tower of the camp. Towers created before the first roster were
		// initialised with team level 0.
		List<EntityBase> listTower = EntityManager.Instance.GetEntityListByType((int)eEntityType.GUARDTOWER_5v5);
		for (int i = 0; i < listTower.Count; ++i)
		{
			Entity5v5GuardTower tower = listTower[i] as Entity5v5GuardTower;
			if (camp == tower.camp)
			{
				//data
				tower.InitTowerAttrs(lv);
			}
		}
	}

	private void On_S2C_Robbase_Base_info(ProtoBase proto)
	{
		Proto_S2C_Robbase_Base_info robinfo = proto as Proto_S2C_Robbase_Base_info;
		for (int i = 0; i < robinfo.bases.Count; ++i)
		{
			Proto_p_5v5_info data = robinfo.bases[i];
			Tower5v5CarrierTowerData carrierTowerData;
			// Bases whose gid was not registered through Add5v5CarrierTower are skipped.
			if (_dictCarrierTowers.TryGetValue(data.gid, out carrierTowerData))
			{
				// The owning camp is the camp of the last owner found in the member table. If no
				// owner is found, it stays 0, which means unowned.
				int tmpCamp = 0;	//-- owncamp = 0 --> unown
				carrierTowerData.owners = new int[data.owners.Count];
				for (int j = 0; j < data.owners.Count; ++j)
				{
					int roleId = data.owners[j];
					carrierTowerData.owners[j] = roleId;
					Tower5v5MemberData memberData;
					if (_dictMembers.TryGetValue(roleId, out memberData))
					{
						tmpCamp = memberData.camp;
					}
				}
				carrierTowerData.ownCamp = tmpCamp;
				carrierTowerData.progressCamp = data.force;
				carrierTowerData.curProgress = data.progress;

				// A tower whose progress has reached its maximum is shown as occupied by the owner
				// camp. Otherwise it is shown as being read by the camp in progressCamp.
				if (carrierTowerData.curProgress == carrierTowerData.maxProgress)
				{
					ShowCarrierTowerOccupy(carrierTowerData.id, carrierTowerData.ownCamp);
				}
				else
				{
					ShowCarrierTowerReadFlag(carrierTowerData.id, carrierTowerData.progressCamp);
				}
			}
		}
	}

	private void ShowCarrierTowerOccupy(int towerId, int camp)
	{
		Entity5v5CarrierTower carrierTower = EntityManager.Instance.GetEntity(towerId) as Entity5v5CarrierTower;
		if (carrierTower != null)
		{
		}
	}

	private void ShowCarrierTowerReadFlag(int towerId, int camp)
	{
		Entity5v5CarrierTower carrierTower = EntityManager.Instance.GetEntity(towerId) as Entity5v5CarrierTower;
		if (carrierTower != null)
		{
		}
	}

	private void On_S2C_Robbase_Kill_change(ProtoBase proto)
	{
		Proto_S2C_Robbase_Kill_change robinfo = proto as Proto_S2C_Robbase_Kill_change;
		Tower5v5MemberData memberData1 = null;
		// The server sends running totals, so the counts are assigned rather than added. Team
		// totals are rebuilt from these on each tick.
		if (_dictMembers.TryGetValue(robinfo.roleId, out memberData1))
		{
			memberData1.killNum = robinfo.kill;
		}
		Tower5v5MemberData memberData2 = null;
		if (_dictMembers.TryGetValue(robinfo.deadId, out memberData2))
		{
			memberData2.dieNum = robinfo.dead;
		}
	    Battle5V5UI.GetInstance().UpdateKillInfo(robinfo);
	}

	private void On_S2C_Robbase_Read_begin(ProtoBase proto)
	{
		Proto_S2C_Robbase_Read_begin robinfo = proto as Proto_S2C_Robbase_Read_begin;
		Tower5v5MemberData memberData;
		if (_dictMembers.TryGetValue(robinfo.role_id, out memberData))
		{
			// lastReadTime starts at the begin tick.
			memberData.isRead = true;
			memberData.readTower = robinfo.base_gid;
			memberData.beginReadTime = robinfo.begin_servertick;
			memberData.lastReadTime = robinfo.begin_servertick;
		}

		EntityPlayer player = EntityManager.Instance.GetEntity(robinfo.role_id) as EntityPlayer;
		if (player != null)
		{
		}
	}

	private void On_S2C_Robbase_Read_break(ProtoBase proto)
	{
		Proto_S2C_Robbase_Read_break robinfo = proto as Proto_S2C_Robbase_Read_break;
		Tower5v5MemberData memberData;
		if (_dictMembers.TryGetValue(robinfo.role_id, out memberData))
		{
			// Only the flag is cleared. The begin and last read times keep their earlier values.
			memberData.isRead = false;
			memberData.readTower = robinfo.base_gid;
		}

		EntityPlayer player = EntityManager.Instance.GetEntity(robinfo.role_id) as EntityPlayer;
		if (player != null)
		{
		}
	}
	
	private void On_S2C_Robbase_Victory(ProtoBase proto)
	{
		Proto_S2C_Robbase_Victory result = proto as Proto_S2C_Robbase_Victory;
		// The match is stopped before the result UI loads. The callback runs once the UI is ready
		// and reads the result and both teams at that time.
		DoVictorySomething(result.isWin);
		Battle5V5ResultUI.Instance.Load5V5UI(true, (param) => {
			Battle5V5ResultUI.Instance.SetActive(true);
			Battle5V5ResultUI.Instance.UpdateUIInfo(result);
			Tower5v5TeamData red;
			if (_dictTeams.TryGetValue(Tower5v5TeamType.RED, out red))
			{
				Battle5V5ResultUI.GetInstance().InitTeamMember(red);
			}
			
			Tower5v5TeamData blue;
			if (_dictTeams.TryGetValue(Tower5v5TeamType.BLUE, out blue))
			{
				Battle5V5ResultUI.GetInstance().InitTeamMember(blue);
			}
			
		});
	}

	private void DoVictorySomething(int winType)
	{
		// Marks the match as ended and stops the trigger manager. It then removes every entity
		// except the listed types, so players, robots, monsters and guard towers stay for the
		// closing animations.
		isFinal = true;
		m_triggerMgr.Stop();
		EntityManager.Instance.KillAllButSomething(new int[]{(int)eEntityType.PLAYER, (int)eEntityType.ROLE, (int)eEntityType.MONSTER, (int)eEntityType.ROBOTPLAYER_5V5, (int)eEntityType.GUARDTOWER_5v5});
		DoTeamMemberSomething(EntityMainRole.Instance.camp, winType); // -- winType 0 平局 1 胜利 -1 失败
		// The enemy camp gets the mirrored outcome. A draw (0) stays 0 for both sides, and a win
		// (1) for the main role's camp becomes -1 for the enemy. If the main role's camp is
		// neither red nor blue, GetEnemyCamp returns 0 and no team matches.
		DoTeamMemberSomething(GetEnemyCamp(EntityMainRole.Instance.camp), winType == 0 ? 0 : -winType);
	}

	private void DoTeamMemberSomething(int camp, int winType)
	{
		Tower5v5TeamData team;
		if (_dictTeams.TryGetValue(camp, out team))
		{
			for (int i = 0; i < team.members.Length; ++i)
			{
				EntityPlayer player = EntityManager.Instance.GetEntity(team.members[i]) as EntityPlayer;
				if (player != null)
				{
					// Buffs are removed from every member entity still in the scene. Winners then
					// play one action, and draws and losses play another.
					Buff.BuffMgr.Instance.RemoveObj(player);
					//结算时播放动作
					if (winType == 1)
					{
						player.ActionBegin_Const(36, true);
					}
					else
					{
						player.ActionBegin_Const(2, true);
					}
				}
			}
		}
	}

	private void On_S2C_Robbase_Leave_award(ProtoBase proto)
	{
		Proto_S2C_Robbase_Leave_award result = proto as Proto_S2C_Robbase_Leave_award;
	}
	#endregion network packet handle

	#region override super class methods
	protected override void Add5v5CarrierTower(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid, out EntityBase entity)
	{
		// The base class creates the entity first, because the tower data is read from it. The
		// tower is listed under the team whose camp matches the entity, if that team exists.
		base.Add5v5CarrierTower(protoid, pos, forceId, index, groupId, intype, gid, out entity);

		Tower5v5CarrierTowerData towerData = new Tower5v5CarrierTowerData();
		towerData.id = entity.gid;
		towerData.progressCamp = 0;
		towerData.ownCamp = 0;
		towerData.curProgress = 0;
		towerData.maxProgress = (entity as Entity5v5CarrierTower).maxProgress;
		towerData.pos = entity.position;
		_dictCarrierTowers.Add(towerData.id, towerData);

		Tower5v5TeamData team;
		if (_dictTeams.TryGetValue(entity.camp, out team))
		{
			team.carrierTowers.Add(towerData.id);
		}
	}

	protected override void Add5v5GuardTower(int protoid, Vector3 pos, int forceId, int index, int groupId, int intype, int gid, out EntityBase entity)
	{
		entity = null;
		// Guard towers of any camp other than red or blue are not created at all, and the out
		// entity stays null.
		if (forceId != Tower5v5TeamType.RED && forceId != Tower5v5TeamType.BLUE)
			return;
		base.Add5v5GuardTower(protoid, pos, forceId, index, groupId, intype, gid, out entity);
		Tower5v5TeamData team;
		if (_dictTeams.TryGetValue(entity.camp, out team))
		{
			team.guardTowers.Add(entity.gid);
			(entity as Entity5v5GuardTower).InitTowerAttrs(team.lv);
		}
	}

	public override void OnTick(float dt)
	{
		base.OnTick(dt);
		UpdateTeamReadProgress(Tower5v5TeamType.RED);
		UpdateTeamReadProgress(Tower5v5TeamType.BLUE);
		// Totals are recomputed after the base tick, and both teams are then sent to the battle
		// UI.
		UpdateTeamKillAndDieInfo(Tower5v5TeamType.RED);
		UpdateTeamKillAndDieInfo(Tower5v5TeamType.BLUE);
		Tower5v5TeamData red;
		if (_dictTeams.TryGetValue(Tower5v5TeamType.RED, out red))
		{
			Battle5V5UI.GetInstance().UpdateUIInfo(red);
		}
		Tower5v5TeamData blue;
		if (_dictTeams.TryGetValue(Tower5v5TeamType.BLUE, out blue))
		{
			Battle5V5UI.GetInstance().UpdateUIInfo(blue);
		}
	}

	private void UpdateTeamKillAndDieInfo(int camp)
	{
		Tower5v5TeamData team;
		if (_dictTeams.TryGetValue(camp, out team))
		{
			// The totals are reset before summing so that repeated ticks do not accumulate.
			// Members missing from the member table add nothing.
			team.kills = 0;
			team.dies = 0;
			for (int i = 0; i < team.members.Length; ++i)
			{
				Tower5v5MemberData member;
				if (_dictMembers.TryGetValue(team.members[i], out member))
				{
					team.kills += member.killNum;
					team.dies += member.dieNum;
				}
			}
		}
	}

	private void UpdateTeamReadProgress(int camp)
	{
		Tower5v5TeamData team;
        bool isJudge = EntityMainRole.Instance.IsJudge;
        int myGid = EntityMainRole.Instance.gid;
        if (_dictTeams.TryGetValue(camp, out team))
		{
			for (int i = 0; i < team.members.Length; ++i)
			{
				Tower5v5MemberData member;
				if (_dictMembers.TryGetValue(team.members[i], out member))
				{
					// Because && binds tighter than ||, this skips non-player members when the
					// main role is a judge, and skips the main role itself in every case.
					if (isJudge && member.type != Tower5v5MemberType.PLAYER || member.roleId == myGid)
					{
						continue;
					}
				}
			}
		}
	}

	/// <summary>
	/// Red and blue map to each other. Any other camp gives 0.
	/// </summary>
	private int GetEnemyCamp(int camp)
	{
		if (camp == Tower5v5TeamType.RED)
		{
			return Tower5v5TeamType.BLUE;
		}
		else if (camp == Tower5v5TeamType.BLUE)
		{
			return Tower5v5TeamType.RED;
		}

		return 0;
	}

    public void DistoryBaseTower(int camp)
	{
		// Sends the camp whose base is to be destroyed. Any result arrives only through the
		// server's later messages.
		Proto_C2S_Robbase_Destroy_base msg = new Proto_C2S_Robbase_Destroy_base();
		msg.forceId = camp;
		NetSocketManager.Instance.SendMessage(msg);
	}

    public int GetResurRatio()
    {
        return m_sceneVo.resurRatio;
    }

	public float GetResurMaxTime()
	{
		return m_sceneVo.resurMaxTime;
	}

	public float GetResurTime()
	{
		return m_sceneVo.resurTime;
	}

	public override void destory()
	{
		// The tables are cleared before the base teardown. After this, InitGameObjectInScene can
		// add the teams again without duplicate-key errors.
		_dictTeams.Clear();
		_dictMembers.Clear();
		_dictCarrierTowers.Clear();
		base.destory();
	}

    public Tower5v5TeamData GetTeamData(int camp)
    {
        return _dictTeams.GetValue(camp);
    }

    public Tower5v5MemberData GetMemberData(int roleId)
    {
        return _dictMembers.GetValue(roleId);
    }

    /// <summary>
    /// The argument is used as the key of the carrier-tower table, which is keyed by tower gid.
    /// </summary>
    public Tower5v5CarrierTowerData GetCarrierTowerData(int camp)
    {
        return _dictCarrierTowers.GetValue(camp);
    }

	#endregion override super class methods
}
