/*
 * The locally controlled role: a single lazily created instance that Creator resets and reuses
 * under a new gid. UpdateDataModel and the attribute methods copy level, prototype, attributes,
 * speed and appearance from the role data model, and every HP-changing path dispatches
 * C2C_BATTLE_UPDATE_ROLE_HP so listeners read the new value. Position, move-stop, special moves,
 * auto-fight state and a batched skill-use log are sent to the server as socket messages. Skills
 * go through UseSkill, which blocks the weapon skill while the weapon is overheated and counts
 * successful non-combo skills until SendAndResetSkillRecord flushes them.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine;
using Engine.Utility;
using Buff;
using CameraManager;

public class EntityMainRole : EntityPlayer
{
    //单例
    static EntityMainRole m_Instance;
    /// <summary>
    /// Accumulates frame time in fight scenes. When it passes 0.1 seconds, the HUD tips refresh and
    /// the timer returns to zero.
    /// </summary>
    private float m_fTimeLimit = 0.0f;
    /// <summary>
    /// IsNavReallyArrive compares the role's position with this target.
    /// </summary>
    public Vector3 NavigationTargetPos { get { return m_vec3NavigationTargetPos; } set { m_vec3NavigationTargetPos = value; } }
    private Vector3 m_vec3NavigationTargetPos = Vector3.zero;

    //技能使用记录
    Dictionary<int, short> m_SkillUseRecord = new Dictionary<int, short>(6); //key:技能ID; value:次数

    float m_lastSyncTime = 0;
    /// <summary>
    /// The position last sent by C2S_Sync_city. Because it starts at zero, a role standing exactly
    /// at the origin sends no first message.
    /// </summary>
    Vector3 m_lastSyncPos = Vector3.zero;
    bool m_IsJudge = false;
    bool m_isPath = false;

    public static EntityMainRole Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new EntityMainRole(0);
            }

            return m_Instance;
        }
    }

    public bool isPath
    {
        get
        {
            return m_isPath;
        }
        set
        {
            // Only a true-to-false change clears the tracked task to -1. Setting false again
            // leaves the task alone.
            if (!value && m_isPath)
            {
                DataEntry.taskModel.CurrentTrackingTask = -1;
            }
            m_isPath = value;
        }
    }

    public static EntityBase Creator(int gid)
    {
        // Reset calls base.Reset and then assigns the gid, so the gid is set both there and on the
        // next line.
        Instance.Reset(gid);
        m_Instance.m_gid = gid;
        return Instance;
    }

    private EntityMainRole(int gid)
    {
        m_gid = gid;
        m_entityType = EntityType.EntityType_MainRole;

        BuffMgr.Instance.LoadObj(this);
        // Every skill cooldown start is routed to RoleSkillCDTick, which rebroadcasts it as
        // C2C_BATTLE_SKILL_CD.
        SkillCtrl.SetCDBeginCallBack(new SkillCtrl.ON_CD_BEGIN(RoleSkillCDTick));

        m_damageCount = 0;

    }

    public int DamageCount
    {
        get
        {
            return m_damageCount;
        }
    }

    public bool IsJudge
    {
        get
        {
            return m_IsJudge;
        }
        set
        {
            m_IsJudge = value;
        }
    }

    public void UpdateDataModel()
    {
        m_damageCount = 0;

        RoleModel roleModel = DataEntry.roleModel;
        m_protoId = roleModel.ProtoId;
        m_lev = roleModel.Lv;
        // Rebuilding the attributes also fills HP to the new maximum. Speed and model are then set
        // from the rebuilt values.
        InitRoleAttrs();

        RoleProtoVo roleProtoVo = DataEntry.roleModel.GetRoleProtoVo(roleModel.ProtoId);

        int weaponId = roleModel.Weapon;
        int weaponType = DataEntry.weaponModel.GetWeaponConfig(weaponId).weaponType;
        SetModelSpeed(roleModel.GetAttrFinal(RoleAttribute.ROLE_ATTR_SPEED));
        SetHumanModel(roleModel.Avatar, weaponId, weaponType);
    }

    public void InitRoleAttrs()
    {
        // Walks every attribute id from AP to MAG_RES_PER inclusive. This relies on those ids
        // being consecutive integers.
        for (int type = RoleAttribute.ROLE_ATTR_AP; type <= RoleAttribute.ROLE_ATTR_MAG_RES_PER; ++type)
        {
            InitEntityAttrs(type, DataEntry.roleModel.GetAttrFix(type), DataEntry.roleModel.GetAttrPer(type));
        }
        // After a full rebuild, current HP equals the maximum HP.
        m_AttrFinal[RoleAttribute.ROLE_ATTR_HP] = m_AttrFinal[RoleAttribute.ROLE_ATTR_ORI_HP];
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_BATTLE_UPDATE_ROLE_HP);
    }
    /// <summary>The role model's new attributes (a level, gear) in a scene: what running buffs added stays on top of
    /// them, and the HP stays, raised only by a higher maximum.</summary>
    public void UpdateRoleAttrs()
    {
        // Read before the rebuild so the HP rule below can compare the old and new maximum.
        float hp = GetAttribute(RoleAttribute.ROLE_ATTR_HP), maxHp = GetAttribute(RoleAttribute.ROLE_ATTR_ORI_HP);
        for (int type = RoleAttribute.ROLE_ATTR_AP; type <= RoleAttribute.ROLE_ATTR_MAG_RES_PER; ++type)
        {
            // The buff share is the current value minus the base that InitEntityAttrs last stored.
            // It must be taken before InitEntityAttrs overwrites both. Example: fixed 150 with
            // base 100 gives buffFix 50; a new base of 120 then ends at 170.
            float buffFix = m_AttrFixed[type] - m_initFixAttrs[type], buffPer = m_AttrPercent[type] - m_initPerAttrs[type];
            InitEntityAttrs(type, DataEntry.roleModel.GetAttrFix(type), DataEntry.roleModel.GetAttrPer(type));
            m_AttrFixed[type] += buffFix;
            m_AttrPercent[type] += buffPer;
            UpdateFinalAttr(type);
        }
        float newMaxHp = GetAttribute(RoleAttribute.ROLE_ATTR_ORI_HP);
        // Example: hp 80, old max 100, new max 120 gives min(80+20, 120) = 100. A new max of 90
        // gives min(80+0, 90) = 80, and hp 95 would drop to 90.
        m_AttrFinal[RoleAttribute.ROLE_ATTR_HP] = Mathf.Min(hp + Mathf.Max(0, newMaxHp - maxHp), newMaxHp);
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_BATTLE_UPDATE_ROLE_HP);
    }
    protected override void UpdateHP(float fixVal, float percentVal, int type = 0, EntityBase caster = null)
    {
        // The event goes out after the base update, so handlers see the changed HP.
        base.UpdateHP(fixVal, percentVal, type, caster);
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_BATTLE_UPDATE_ROLE_HP);
    }
    protected override void UpdateMaxHP(float fixVal, float percentVal)
    {
        base.UpdateMaxHP(fixVal, percentVal);
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_BATTLE_UPDATE_ROLE_HP);
    }

    protected override void BroadcastUpdateArmor()
    {
        base.BroadcastUpdateArmor();
        // Sends the resistance percent first and the flat resistance second.
        GameDispatcher.Dispatch<float, float>(CSharpGameEvent.C2C_UPDATA_MAINROLE_ARMOR, m_AttrFinal[RoleAttribute.ROLE_ATTR_RESISTANCE_PER], m_AttrFinal[RoleAttribute.ROLE_ATTR_RESISTANCE]);
    }

    public override void SetAttibute(int attrId, float val)
    {
        base.SetAttibute(attrId, val);
        // Only a direct HP write triggers the HP event; other attributes stay silent.
        if (attrId == RoleAttribute.ROLE_ATTR_HP)
        {
            GameDispatcher.Dispatch(CSharpGameEvent.C2C_BATTLE_UPDATE_ROLE_HP);
        }
    }

    public bool IsNavReallyArrive()
    {
        // Arrival means within 0.1 units of the target.
        if ((EntityMainRole.Instance.position - m_vec3NavigationTargetPos).magnitude < 0.1f)
        {
            // Moves the target 100000 units up, so later calls return false until a new target is
            // set.
            m_vec3NavigationTargetPos = EntityMainRole.Instance.position + new Vector3(0, 100000, 0);
            return true;
        }
        return false;
    }
    public void C2S_Sync_city()
    {
        if (m_scene.SceneType == SceneType.CONST_SCENE2_CITY)
        {
            Vector3 position = this.position;
            // Sends only in city scenes and only when the position has changed since the last
            // send.
            if (position != m_lastSyncPos)
            {
                Proto_C2S_Scene_Sync_city msg_city = new Proto_C2S_Scene_Sync_city();
                msg_city.sceneProto = (short)DataEntry.roleModel.SceneId;
                msg_city.endX = position.x;
                msg_city.endY = position.y;
                msg_city.endZ = position.z;
                m_lastSyncPos = position;
                NetSocketManager.Instance.SendMessage(msg_city);
            }
        }
    }
    public override void OnUpdate(float dt)
    {

        // Nothing updates, HUD and weapon included, while the role is unavailable or inactive.
        if (IsUnAvailable())
        {
            return;
        }

        if (!isAcitve)
            return;

        BaseOnUpdate(dt);

        if (SceneController.Instance.CurrentScene is SceneFight) {
            // Uses Time.deltaTime rather than the dt argument.
            m_fTimeLimit += Time.deltaTime;
            if (m_fTimeLimit > 0.1)
            {
                m_fTimeLimit = 0.0f;
                UGUIHUDManager.GetInstance().HudMonsterTips();
                UGUIHUDManager.GetInstance().HudGoTips();
            }
        }

        UpdateWeaponPostion();
    }

    protected override void UpdateWeaponPostion()
    {
        // When no buff status or foot effect is showing, the status effect slot shows the "human"
        // effect while engaged and is hidden otherwise.
        if (!showBuffStatusEffect && !showBuffFootStatusEffect)
        {
            if (IsEngage())
                m_kBuffStatusEffect.ShowEffect("human");
            else
                m_kBuffStatusEffect.HideEffect();
        }

        base.UpdateWeaponPostion();
    }

    public override void Reset(int gid)
    {
        base.Reset(gid);
        // Each reset puts the global player state back to NORMAL.
        GlobalStateManager.PlayerState = GlobalState.PlayerState.NORMAL;
        m_gid = gid;
    }

    public void ResetSkillCD()
    {
        SkillCtrl.ResetAllCD();

    }

    public override void CreateDefaultModel()
    {
        base.CreateDefaultModel();
    }

    public EntityNPC TargetNpc
    {
        set
        {
            m_targetNpc = value;
        }
        get
        {
            return m_targetNpc;
        }
    }

    public override void Release(bool bCache = true)
    {
        // Always passes false, whatever bCache holds, so this role is not released into a cache.
        base.Release(false);
    }

    public void BroadcastMoveStop()
    {
        // Sent only in exact-sync or city scenes. A position of exactly zero is skipped.
        if (m_scene != null && (m_scene.ExactSync || m_scene.SceneType == SceneType.CONST_SCENE2_CITY))
        {
            Vector3 vNow = position;
            if (vNow == UnityEngine.Vector3.zero)
                return;
            Proto_C2S_Scene_Player_move_stop msg = new Proto_C2S_Scene_Player_move_stop();
            msg.mapId = m_scene.Id();
            msg.posX = position.x;
            msg.posY = position.y;
            msg.posZ = position.z;
            msg.tick = TimeManager.Instance.ServerTick;
            NetSocketManager.Instance.SendMessage(msg);
        }
    }

    public void BroadcastSpecialMove(sbyte moveType, Vector3 vDirection)
    {
        //判断玩家是否可以移动
        if (IsUnAvailable())   return;

        if (m_scene != null)
        {
            Proto_C2S_Scene_Player_special_move msg = new Proto_C2S_Scene_Player_special_move();
            msg.mapId = m_scene.Id();
            msg.mtype = moveType;
            msg.moveDircX = position.x;
            msg.moveDircZ = position.z;
            msg.posX = vDirection.x;
            msg.posY = vDirection.y;
            msg.posZ = vDirection.z;
            msg.tick = TimeManager.Instance.ServerTick;
            NetSocketManager.Instance.SendMessage(msg);
        }
        // The local special move runs even without a scene, but not when the role is unavailable.
        SyncSpecialMove(moveType, vDirection.x, vDirection.y, vDirection.z);
    }

    public override void ShowHitEffect()
    {
        base.ShowHitEffect();
        CameraMgr.Instance.BeingShot();
    }

    public override void ReLife()
    {
        base.ReLife();
        GameDispatcher.Dispatch(CSharpGameEvent.C2C_BATTLE_UPDATE_ROLE_HP);
    }

    Vector3 AjustForcastPos(Vector3 fromPos, Vector3 oPos, Vector3 tPos)
    {
        // Extends tPos along the oPos-to-tPos direction by the difference in distance from
        // fromPos, relative to oPos's distance. Example: from the origin, oPos (1,0,0) and tPos
        // (2,0,0) give ratio (2-1)/1 = 1, returning (3,0,0).
        Vector3 vo = oPos - fromPos;
        Vector3 vt = tPos - fromPos;
        Vector3 dir = tPos - oPos;
        return tPos + (vt.magnitude - vo.magnitude) / vo.magnitude * dir * 1.0f;
    }

    //instantly use a buff
    public void RoleUseBuff(int buffId, float time)
    {
        // Ids of zero or below are ignored. A positive time becomes an absolute end time Time.time
        // + time; otherwise the buff keeps its own lifetime.
        if (buffId <= 0)
            return;
        BuffBase buff = BuffMgr.Instance.CreateBuff(buffId, this);
        if (buff != null)
        {
            if (time > 0)
            {
                buff.SetLifeTime(time + Time.time);
            }
            BuffMgr.Instance.AddBuff(this, buff, true);
        }
    }
    //instantly use a skill
    public void RoleUseSkill(int skillPos)
    {
        Proto_skillInfo proto_skillInfo = null;
        //普通技能
        if (skillPos < RoleConst.MAX_USER_SKILLS)
        {
            proto_skillInfo = DataEntry.skillRoleModel.GetRoleSkillInfoByPos(skillPos);
        }
        else
        {
            //驾驶技能要单独构造
            proto_skillInfo = new Proto_skillInfo();
            proto_skillInfo.lv = 1;
            _carrierId = CarrierVo.const_monster_self_id;
            proto_skillInfo.skillId = DataEntry.roleModel.GetCarrierVo(_carrierId).skillId;
        }
        EntityBase target = GetAIMemory().GetCurTarget(0f);
        if (proto_skillInfo != null)
        {
            if (UseSkill(proto_skillInfo.skillId, proto_skillInfo.lv, camp, target))
            {
                // This tick drives IsPlayerSelfUsingSkill.
                m_last_player_self_use_skill_tick = TimeManager.Instance.ServerTick;
            }
        }
    }

    public override bool UseSkill(int id, int lv, int camp, EntityBase target, Vector3? preBeginPos = null, Vector3? preBeginDir = null, Vector3? preEndPos = null, int comboId = 0)
    {
        bool bUsed = false;

        WeaponVo weaponVo = DataEntry.weaponModel.GetWeaponConfig(m_WeaponId);
        // It counts as a weapon skill only when the current weapon's configured skillId equals the
        // requested id.
        bool isWeaponSkill = weaponVo != null && weaponVo.skillId == id;
        if (isWeaponSkill)
        { 
            //枪口技能，检查过热攻击策略
            if (m_WeaponHeat.OverHeat)
            { 
                //过热，禁止发射枪口技能
                return false;
            }
            bUsed = base.UseSkill(id, lv, camp, target, preBeginPos, preBeginDir, preEndPos, comboId);
            if (bUsed) m_last_shoot_tick = TimeManager.Instance.ServerTick;
        }
        else
        {  //普通技能
            bUsed = base.UseSkill(id, lv, camp, target, preBeginPos, preBeginDir, preEndPos, comboId);
            if (bUsed)
            {
                Engine.Skill skill = SkillCtrl.GetSkill(id);
                // Combo follow-ups (comboId not 0) are not counted; a combo chain counts once.
                if (skill != null && comboId == 0)
                {
                    AddUseSkillCount(skill.id);
                }
            }
        }
        return bUsed;
    }

    void AddUseSkillCount(int skillId)
    {
        // The first use stores 1; later uses increase the stored short by one.
        if (m_SkillUseRecord.ContainsKey(skillId))
        {
            short count = m_SkillUseRecord[skillId];
            m_SkillUseRecord[skillId] = ++count;
        }
        else
        {
            m_SkillUseRecord[skillId] = 1;
        }
    }

    /// <summary>
    /// 发出技能使用记录，并清空记录表
    /// </summary>
    public void SendAndResetSkillRecord()
    {
        // An empty record sends nothing.
        if (m_SkillUseRecord.Count <= 0)
            return;

        //防止一次发送消息太大，不分发送也不合理，丢弃
        if (m_SkillUseRecord.Count > 8)
        {
            m_SkillUseRecord.Clear();
            return;
        }

        Proto_C2S_Scene_Skill_use_log msg = new Proto_C2S_Scene_Skill_use_log();
        Dictionary<int, short>.Enumerator pair = m_SkillUseRecord.GetEnumerator();
        while (pair.MoveNext())
        {
            KeyValuePair<int, short> p = pair.Current;
            Proto_p_skill_log data = new Proto_p_skill_log();
            data.skillId = p.Key;
            data.count = p.Value;
            msg.logs.Add(data);
        }
        NetSocketManager.Instance.SendMessage(msg);
        // Cleared only after the message has been handed to the socket manager.
        m_SkillUseRecord.Clear();
    }

    public void RoleSkillCDTick(int id, int pos, float time)
    {
        GameDispatcher.Dispatch<int, int, float>(CSharpGameEvent.C2C_BATTLE_SKILL_CD, id, pos, time);
    }

    /// <summary>
    /// 玩家开枪
    /// </summary>
    public void RoleShoot()
    {
        WeaponVo weaponVo = DataEntry.weaponModel.GetWeaponConfig(weaponId);
        if (weaponVo != null)
        {
            int skillId = 0;
            int skillLv = 1;
            // A positive skillSpreadType picks the weapon's spread skill instead of its base
            // skill. The level is always 1.
            if (skillSpreadType > 0)
            {
                skillId = DataEntry.weaponModel.GetWeaponSpreadSkill(weaponId, skillSpreadType);
            }
            else
            {
                skillId = weaponVo.skillId;
            }
            EntityBase target = GetAIMemory().GetCurTarget(0f);
            if (UseSkill(skillId, skillLv, camp, target))
            {
                m_last_player_self_use_skill_tick = TimeManager.Instance.ServerTick;
            }
        }
    }

    public override void GetOnCarrier(bool b, int id = 0)
    {
        base.GetOnCarrier(b, id);
        // The carrier event fires before the camera switch. The carrier camera is used only if the
        // base call left the role in a carrier.
        GameDispatcher.Dispatch<int, bool>(CSharpGameEvent.C2C_CARRIER_UPDATE, id, b);
        if (Scene != null)
        {
            if (_isInCarrier)
            {
                CarrierVo carrierVo = DataEntry.roleModel.GetCarrierVo(id);
                Scene.ChangeCamera(carrierVo.camera);
            }
            else
            {
                Scene.InitCamera();
            }
        }
    }

    public void Destruct()
    {
        // Disposes SkillCtrl and clears the weapon heat state.
        SkillCtrl.Dispose();

        if (m_WeaponHeat != null)
        {
            m_WeaponHeat.Clear();
        }
    }

    public override bool IsPlayerControlMove()
    {
        // Counts as player movement whenever the MoveController's move vector is nonzero.
        return Singleton<MoveController>.Instance.m_moveVec != Vector3.zero;
    }

    public override bool IsPlayerSelfUsingSkill()
    {
        // True until USING_SKILL_MAX_SPACE ticks have passed since the last self-issued skill or
        // shot.
        return (TimeManager.Instance.ServerTick < m_last_player_self_use_skill_tick + RoleConst.USING_SKILL_MAX_SPACE);
    }

    public override RoleConst.AUTO_FIGHT_STATE AutoFight
    {
        get
        {
            return m_AutoFight;
        }
        set
        {
            // Repeating the same state does nothing, so no duplicate message reaches the server.
            if (value == m_AutoFight)
                return;
            m_AutoFight = value;

            // Enabling auto fight resets the AI skills. Disabling it stops movement and clears the
            // AI target.
            if (m_AutoFight != RoleConst.AUTO_FIGHT_STATE.DISABLE)
            {
                ResetAISkill();
            }
            else
            {
                MoveStop(true);
                m_AIMemory.ClearTarget();
            }

            if (Scene.ExactSync)
            {
                //发送自动挂机消息
                ProtoRequest.SendAutoFight((int)m_AutoFight);
            }
        }
    }

    /// <summary>
    /// 移動到隨機可用區域（副本中隨機，城鎮中屏幕中心）
    /// </summary>
    public void MoveToNavPos()
    {
        // The found point is passed through GetVerticalPos with 3. A zero result is treated as no
        // point, and the role stays put.
        Vector3 navPoint = EntityManager.Instance.FindNavPoint();
        navPoint = GetVerticalPos(navPoint, 3);
        if (navPoint != Vector3.zero)
        {
            MoveTo(navPoint);
        }
    }

    public override void AniDie(EntityBase killer = null, bool isDoDieAction = true)
    {
        base.AniDie(killer, isDoDieAction);
    }
}
