/*
 * Drives a combat scene on the client. Setup adds the role, the skill system, the camera and the
 * battle panel. AddListener wires local battle events and server messages (skills, attributes,
 * death, result, relive, weapon, interaction, auto-fight, carrier) to handlers, and RemoveListener
 * undoes each one. Most server handlers drop messages about the main role, look the other entity
 * up in EntityManager and do nothing when it is missing; otherwise they replay the skill, damage,
 * movement or state change on it. OnTick runs once-per-second countdowns for the scene's remaining
 * life and for the revive timer, and steps the boss warning effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneFight : SceneBase {
    /// <summary>
    /// Seconds summed toward the next death-timer step; it is reset to 0 each time it reaches 1, so
    /// any overshoot past one second is dropped.
    /// </summary>
    protected float m_UpdateDe = 0;
    /// <summary>
    /// The same kind of accumulator, used by the scene life countdown in OnSurvivalTime.
    /// </summary>
    protected float m_UpdateDt = 0;
    protected float m_CheckTime = 0.1f;
    float m_PreTime = 0.0f;

    private const int CONST_BUFF_ID_ROOKIEAPPEA = 9990;        //新手出现需要BUff
    private const int ROOKIE_APPEA_SCENE_ID = 1000;             //新手出现的地图ID
    private Vector3 m_role_vect;                                //新手需要移动的坐标点
    private Vector3 role_curVect;                               //角色移动前的坐标点

    /// <summary>
    /// Revive countdown in whole seconds. OnDeathTime shows it while it is not negative and lowers
    /// it by 1 each second. It is public, so other code can set it.
    /// </summary>
    public int m_StayDeTime = 0;
    bool m_SetPanel = false;
    int m_FindGroupId = 0;
    int m_NewbieGroup = 1;
    /// <summary>
    /// Set to true once a PvP life timer reaches 0, so the end-of-time handling runs only once per
    /// scene.
    /// </summary>
    bool m_isSceneTimeOver = false;
    /// <summary>
    /// Set by the battle panel's HP bar callback and cleared on teardown.
    /// </summary>
    public bool isLoadedBossHp = false;

    static int m_IsContinue = 0;
    static bool m_Isweapon = true;
    public static int m_NewbieLevelUp = 0;
    public static bool m_FingerFlag = false;
    /// <summary>
    /// One warning effect per scene: ShowBossEffect activates it, OnTick steps it and destory
    /// deactivates it.
    /// </summary>
    Engine.BossWarnEffect bossWarnEffect = new Engine.BossWarnEffect();

    /// <summary>
    /// Undoes what InitGameObjectInScene turned on: stops movement, hides the battle panel, closes
    /// open alerts and clears the boss HP flag and the warning effect.
    /// </summary>
    public override void destory() {
        base.destory();
        Singleton<MoveController>.Instance.Run(false);
        Singleton<BattlePanelView>.Instance.SetActive(false);
        AlertManager.GetInstance().CloseAlert();
        isLoadedBossHp = false;
        bossWarnEffect.Deactive();
    }

    protected override void InitGameObjectInScene() {
        base.InitGameObjectInScene();
        AddRole();
        AddSkillReleaseSystem();
        InitCamera();
        // When the role's Force is not 11, the camera's horizontal angle is forced to 0; with
        // Force 11 the angle set by InitCamera is kept.
        if (DataEntry.roleModel.Force != 11) {
            fbCamera.HorizontalAngle = 0;
        }

        // The panel invokes this once its UI has loaded; the public flag then tells other code
        // that the boss HP bar exists.
        BattlePanelView.CALLBACK HPBarCallback = (object obj)=>{
            isLoadedBossHp = true;
        };
        Singleton<BattlePanelView>.Instance.loadBattlePanelUI(true, HPBarCallback);
        Singleton<BattlePanelView>.Instance.SwitchComeBackBtn(true);
        DataEntry.roleModel.Epos = 1;
        // Reset on every setup, so a new countdown can expire again and the revive timer starts at
        // 0. The first tick then shows 0, and later ticks go negative and stop showing.
        m_isSceneTimeOver = false;
        m_StayDeTime = 0;
    }

    /// <summary>
    /// Builds a root GameObject holding a fully transparent sliced Image and a Button. new Color()
    /// is all zeros, so nothing is drawn, but the Button still has a graphic to receive clicks on.
    /// The object is not parented to any canvas here.
    /// </summary>
    private void CreateGuideMask() {
        GameObject obj = new GameObject("GuideMask");

        Image img = obj.AddComponent<Image>();

        Color color = new Color();
        color.a = 0.0f;
        img.color = color;

        img.type = Image.Type.Sliced;

        obj.AddComponent<Button>();
    }

    /// <summary>
    /// The camera focus is read from BoneTrans when the callback fires, so it follows wherever the
    /// role is at that moment.
    /// </summary>
    void CameraSetCallback(object param) {
        EntityMainRole.Instance.ActionBegin_Const(35, true);
        Singleton<CameraManager.CameraMgr>.Instance.CameraCtrl.CurrentCameraFocusPoint = EntityMainRole.Instance.BoneTrans.position;
    }

    /// <summary>
    /// Every registration here has a matching removal in RemoveListener. A new handler must be
    /// added to both, or it stays bound after the scene is torn down.
    /// </summary>
    protected override void AddListener() {
        base.AddListener();

        // skill
        Engine.GameDispatcher.AddEventListener<int>(Engine.CSharpGameEvent.C2C_BATTLE_SKILL_INDEX, UseSkill);                                      // 逻辑->表现： 释放技能

        // weapon
        Engine.GameDispatcher.AddEventListener(Engine.CSharpGameEvent.C2C_BATTLE_WEAPON_SWAP_REQUEST, ChangeWeapon);                 // 逻辑->表现： 换武器

        // role hp
        Engine.GameDispatcher.AddEventListener(Engine.CSharpGameEvent.C2C_ENTITY_MAIN_PLAYER_DIE, On_Entity_Main_Player_Die);

        //Protocol
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Skill_move, On_S2C_Scene_Skill_move);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Skill_shoot, On_S2C_Scene_Skill_shoot);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Skill_use, On_S2C_Scene_Skill_use);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Skill_summon, On_S2C_Scene_Skill_summon);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Skill_impact, On_S2C_Scene_Skill_impact);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Player_attr, On_S2C_Scene_Player_attr);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Judge_attr_change, On_S2C_Scene_Judge_attr_change);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Obj_die, On_S2C_Scene_Obj_die);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Single_victory, On_S2C_Scene_Single_victory);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Mission_fail, On_S2C_Scene_Mission_fail);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Player_relive, On_S2C_Scene_Player_relive);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Changeweapon_begin, On_S2C_Scene_Changeweapon_begin);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Changeweapon_done, On_S2C_Scene_Changeweapon_done);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Obj_interactive, On_S2C_Scene_Obj_interactive);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_Player_autofight, On_S2C_Scene_Player_autofight);
        m_protoMediator.AddCmdListener(Engine.ProtoMap.ID_S2C_Scene_On_carrier, On_S2C_Scene_On_carrier);
    }

    /// <summary>
    /// Dispatcher removal passes the same method groups as AddListener. Delegates built from the
    /// same instance method compare equal, so the handler added there is found and removed. Command
    /// listeners are removed by id alone.
    /// </summary>
    protected override void RemoveListener() {
        base.RemoveListener();

        // skill
        Engine.GameDispatcher.RemoveEventListener<int>(Engine.CSharpGameEvent.C2C_BATTLE_SKILL_INDEX, UseSkill);                                   // 逻辑->表现： 释放技能

        // weapon
        Engine.GameDispatcher.RemoveEventListener(Engine.CSharpGameEvent.C2C_BATTLE_WEAPON_SWAP_REQUEST, ChangeWeapon);              // 逻辑->表现： 换武器

        // role hp
        Engine.GameDispatcher.RemoveEventListener(Engine.CSharpGameEvent.C2C_ENTITY_MAIN_PLAYER_DIE, On_Entity_Main_Player_Die);

        //Protocol
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Skill_move);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Skill_shoot);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Skill_use);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Skill_summon);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Player_attr);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Skill_impact);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Judge_attr_change);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Obj_die);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Single_victory);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Mission_fail);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Player_relive);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Changeweapon_begin);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Changeweapon_done);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Obj_interactive);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_Player_autofight);
        m_protoMediator.RemoveCmdListener(Engine.ProtoMap.ID_S2C_Scene_On_carrier);
    }

    protected override void ShowBossEffect(EntityMonster monster)
    {
        // Activates only when the effect is idle, so a second boss appearing while the warning
        // plays does not restart it.
        if (bossWarnEffect.isActive == false)
        {
            bossWarnEffect.Active(monster);
        }
    }


    /// <summary>
    /// Each timer sums dt itself, so it steps once per elapsed second whatever the frame rate.
    /// </summary>
    public override void OnTick(float dt) {
        base.OnTick(dt);
        OnSurvivalTime(dt);
        OnDeathTime(dt);
        bossWarnEffect.Update(dt);
    }

    void OnSurvivalTime(float dt)
    {
        m_UpdateDt += dt;
        if (m_UpdateDt >= 1.0f)
        {
            m_UpdateDt = 0.0f;
            // Remaining life comes from server time, not from summed dt. For example, m_LifeTime
            // 300 with m_CreateTime 290 s ago gives 10; 310 s ago gives -10, which is clamped to
            // 0.
            int delta =(int) (TimeManager.Instance.ServerSec-m_CreateTime);
            int remainingLifeTime = m_LifeTime - delta;
            remainingLifeTime = remainingLifeTime < 0 ? 0 : remainingLifeTime;

            // After the clamp remainingLifeTime is never negative, so m_isSceneTimeOver alone
            // picks the branch. Once it is set, only the else path updates the panel.
            if (remainingLifeTime >= 0 && !m_isSceneTimeOver)
            {
                // Scene types 22 and 51 show the time on the 1v1 info UI when a PvP opponent
                // record exists and belongs to a role other than the main role. A null record
                // falls through to the type 54 check.
                if ((SceneType == 22 || SceneType == 51)
                    && DataEntry.battleTypeModel.PvpRetRoleInfo != null && DataEntry.battleTypeModel.PvpRetRoleInfo.roleBriefInfo.roleId != DataEntry.roleModel.RoleId)
                {
                    Singleton<Battle1v1RoleInfoUI>.Instance.UpdateLifeTime(Engine.GameTools.GetTimeFormat(remainingLifeTime));

                    // Zero is handled at most once, because m_isSceneTimeOver then blocks this
                    // branch. Only type 22 sends the PvE PK result; type 51 just stops.
                    if (remainingLifeTime <= 0)
                    {
                        m_isSceneTimeOver = true;

                        if (SceneType == 22)
                        {
                            Singleton<Battle1v1RoleInfoUI>.Instance.SendPvEPKResult();
                        }
                    }
                }
                else if (SceneType == 54)
                {
                    Singleton<Battle5V5UI>.Instance.UpdateTime(Engine.GameTools.GetTimeFormat(remainingLifeTime));
                }
                // The battle panel countdown updates in every case, including the 1v1 and 5v5
                // ones.
                Singleton<BattlePanelView>.Instance.UpdateDownTime(Engine.GameTools.GetTimeFormat(remainingLifeTime));
            }
            else
            {
                Singleton<BattlePanelView>.Instance.UpdateDownTime(Engine.GameTools.GetTimeFormat(remainingLifeTime));
            }
        }
    }

    void OnDeathTime(float dt)
    {
        m_UpdateDe += dt;

        if (m_UpdateDe >= 1f)
        {
            m_UpdateDe = 0.0f;
            
            // For example, m_StayDeTime 3 shows 3, 2, 1 and 0 on successive seconds. After that
            // the value keeps falling, but the panel is not updated until something sets it again.
            if (m_StayDeTime >= 0)
            {
                Singleton<BattlePanelView>.Instance.UpateResurTime(m_StayDeTime);
            }
            m_StayDeTime -= 1;
        }
    }

    void On_Entity_Main_Player_Die() {
    }

    protected void On_S2C_Scene_Player_attr(ProtoBase proto) {
        Proto_S2C_Scene_Player_attr param = proto as Proto_S2C_Scene_Player_attr;

        if (param.roleId == DataEntry.roleModel.RoleId) {
            return; // ignore msg of main player and route
        }

        int id = param.roleId;
        EntityPlayer player = EntityManager.Instance.GetEntity(id) as EntityPlayer;
        // Players not yet known locally are skipped, so their attributes are not applied.
        if (player != null) {
            player.InitPlayerAttrs(param.attrFixed, param.attrPercent);
        }
    }

    public override void StartRecordTime(int StartTime)
    {
        // Remaining countdown is the configured countDownTime minus the seconds elapsed since
        // StartTime; for example, 60 with a start 20 s ago gives 40. Nothing starts when the scene
        // has no countdown or it has already run out.
        int delta = TimeManager.Instance.ServerSec -StartTime;
        float curTime = m_sceneVo.countDownTime;
        float countdownTime = curTime - delta;
        if (curTime > 0 && countdownTime > 0)
        {
            
            Singleton<CopyTimeManager>.Instance.Start(countdownTime, 3);
        }
    }
    protected void On_S2C_Scene_Skill_impact(ProtoBase proto) {
        // Impacts are replayed only when exact sync is on and the main role is the judge;
        // Judge_attr_change handles the opposite case.
        if (ExactSync == false || EntityMainRole.Instance.IsJudge == false) {
            return;
        }

        Proto_S2C_Scene_Skill_impact param = proto as Proto_S2C_Scene_Skill_impact;
        EntityPlayer player = EntityManager.Instance.GetEntity(param.roleId) as EntityPlayer;
        if (player != null) {
            // The per-hit fields are parallel lists read at the same index i up to gid.Count, so
            // each list must hold at least that many entries.
            for (int i = 0; i < param.gid.Count; ++i) {
                EntityBase skillJudgeEntity = EntityManager.Instance.GetEntity(param.gid[i]);
                if (skillJudgeEntity != null) {
                    Vector3 dir = new Vector3(param.dircX[i], 0, param.dircZ[i]);
                    Vector3 pos = new Vector3(param.posX[i], param.posY[i], param.posZ[i]);
                    Vector3 src = new Vector3(param.srcX[i], param.srcY[i], param.srcZ[i]);

                    // A new float array is all zeros, so only the eight slots set below carry
                    // values into JudgeDamage.
                    float[] attrs = new float[26];

                    attrs[3] = param.att[i];
                    attrs[5] = param.crit[i];
                    attrs[9] = param.poji[i];
                    attrs[11] = param.anti_block[i];
                    attrs[15] = param.crit_dam_inc[i];
                    attrs[17] = param.dam_inc[i];
                    attrs[19] = param.pvp[i];
                    attrs[21] = param.dam_addition[i];

                    player.SkillCtrl.JudgeDamage(param.skillId[i], param.skillLv[i], param.groupId[i],
                        src, pos, dir, skillJudgeEntity, attrs);
                }
            }
        }
    }

    protected void On_S2C_Scene_Skill_use(ProtoBase proto) {
        Proto_S2C_Scene_Skill_use proto_s2c = proto as Proto_S2C_Scene_Skill_use;

        if (proto_s2c.gid == DataEntry.roleModel.RoleId) {
            return; // ignore msg of main player and route
        }

        int id = proto_s2c.gid;
        EntityBase entity = EntityManager.Instance.GetEntity(id);    // role and summoned entity
        if (entity != null) {
            // A vector stays null when the server marks it absent: any coordinate at or above
            // 100000 fails the check, and so does NaN, which fails every comparison. For example,
            // posX 100000 keeps pos null while dir and target may still be set.
            Vector3? pos = null;
            Vector3? dir = null;
            Vector3? target = null;

            // forward is always built, with its Y fixed at 0.
            Vector3 forward = new Vector3(proto_s2c.forwardX, 0.0f, proto_s2c.forwardZ);

            if (proto_s2c.posX < 100000f && proto_s2c.posY < 100000f && proto_s2c.posZ < 100000f) {
                pos = new Vector3(proto_s2c.posX, proto_s2c.posY, proto_s2c.posZ);
            }

            if (proto_s2c.dircX < 100000f && proto_s2c.dircY < 100000f && proto_s2c.dircZ < 100000f) {
                dir = new Vector3(proto_s2c.dircX, proto_s2c.dircY, proto_s2c.dircZ);
            }

            if (proto_s2c.endX < 100000f && proto_s2c.endY < 100000f && proto_s2c.endZ < 100000f) {
                target = new Vector3(proto_s2c.endX, proto_s2c.endY, proto_s2c.endZ);
            }

            // The target is not null-checked here; whatever GetEntity returns for targetId is
            // passed on.
            EntityBase bop = EntityManager.Instance.GetEntity(proto_s2c.targetId);
            entity.SyncSkill(proto_s2c.skillId, proto_s2c.skillLv, proto_s2c.camp, forward, bop, pos, dir, target, proto_s2c.tick, proto_s2c.comboId);
        }
    }

    protected void On_S2C_Scene_Skill_summon(ProtoBase proto) {
        Proto_S2C_Scene_Skill_summon param = proto as Proto_S2C_Scene_Skill_summon;

        if (param.gid == DataEntry.roleModel.RoleId) {
            return; // ignore msg of main player and route
        }

        int id = param.gid;
        EntityBase entity = EntityManager.Instance.GetEntity(id);    // role and summoned entity
        if (entity != null) {
            // Unlike skill use, summon coordinates get no absent-value check and are used as sent.
            Vector3 dir = new Vector3(param.dircX, param.dircY, param.dircZ);
            Vector3 pos = new Vector3(param.endX, param.endY, param.endZ);


            entity.SkillCtrl.JudgeSummon(param.skillId, param.skillLv, param.groupId, pos, dir, param.tick);
        }
    }

    protected void On_S2C_Scene_Skill_shoot(ProtoBase proto) {
        Proto_S2C_Scene_Skill_shoot param = proto as Proto_S2C_Scene_Skill_shoot;

        if (param.gid == DataEntry.roleModel.RoleId) {
            return; // ignore msg of main player and route
        }

        int id = param.gid;
        EntityBase entity = EntityManager.Instance.GetEntity(id);    // role and summoned entity
        if (entity != null) {
            Vector3 pos = new Vector3(param.posX, param.posY, param.posZ);
            Vector3 dir = new Vector3(param.dircX, param.dircY, param.dircZ);

            // The shot starts at pos and travels along dir; the target lookup is passed on
            // unchecked, as in skill use.
            EntityBase bop = EntityManager.Instance.GetEntity(param.targetId);
            entity.SkillCtrl.SyncBullet(param.skillId, param.skillLv, param.groupId, param.camp, bop, pos, dir, param.range, param.tick);
        }
    }

    protected void On_S2C_Scene_Skill_move(ProtoBase proto) {
        Proto_S2C_Scene_Skill_move param = proto as Proto_S2C_Scene_Skill_move;

        if (param.gid == DataEntry.roleModel.RoleId) {
            return; // ignore msg of main player and route
        }

        int id = param.gid;
        EntityBase entity = EntityManager.Instance.GetEntity(id);    // role and summoned entity
        if (entity != null) {
            // The blink goes to the end point, with the message tick passed on unchanged.
            Vector3 pos = new Vector3(param.endX, param.endY, param.endZ);
            Vector3 dir = new Vector3(param.dircX, param.dircY, param.dircZ);
            entity.SkillCtrl.SyncBlink(param.skillId, param.skillLv, param.groupId, param.camp, dir, pos, param.tick);
        }
    }

    protected void On_S2C_Scene_Judge_attr_change(ProtoBase proto) {
        if (EntityMainRole.Instance.IsJudge == true)
            return; // ignore msg of main player's judge.

        Proto_S2C_Scene_Judge_attr_change param = proto as Proto_S2C_Scene_Judge_attr_change;

        // gid, attrId, attrVal, diffHP and itype are parallel lists. Each entry sets one attribute
        // and, when diffHP is not 0, also shows the HP change with its itype, e.g. diffHP -120.
        for (int i = 0; i < param.gid.Count; ++i) {
            EntityBase entity = EntityManager.Instance.GetEntity(param.gid[i]);
            if (entity != null) {
                entity.SetAttibute(param.attrId[i], param.attrVal[i]);

                if (param.diffHP[i] != 0) {
                    entity.ChangeHpHud(param.diffHP[i],param.itype[i]);
                }
            }
        }
    }


    private void On_S2C_Scene_Obj_die(ProtoBase param) {
        Proto_S2C_Scene_Obj_die proto = param as Proto_S2C_Scene_Obj_die;

        EntityBase entity = EntityManager.Instance.GetEntity(proto.gid);
        if (entity != null) {
            // A position of (0,0,0) is read as "no position sent". Any non-zero coordinate moves
            // the entity first, so the death plays at the server's spot.
            if ((proto.posX != 0.0f) || (proto.posY != 0.0f) || (proto.posZ != 0.0f))
                entity.SetPosition(proto.posX, proto.posY, proto.posZ);

            entity.AniDie(null, true);  // do not invoke lua die() to avoid re-tet client position by Entity.OnDie() when client rule has been removed.
        }
    }

    private void On_S2C_Scene_Single_victory(ProtoBase proto) {

        // Hides the team heads and the go tip, hands the raw victory proto to Lua, then opens the
        // result window with sign 0 and the parsed award model.
        MainView.Instance.teamHead.ShowHeadInfo(false);
        UGUIHUDManager.GetInstance().ShowGoTip(false);        

        Proto_S2C_Scene_Single_victory scene_victory = proto as Proto_S2C_Scene_Single_victory;

        Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_SCENE_SINGLE_VECTORY, scene_victory, null, null);
        
        CopyAwardModel model = DataEntry.copyAwardModel.ParsModel(proto as Proto_S2C_Scene_Single_victory);

        LuaEventParams.CopyResultEventParam param  = new LuaEventParams.CopyResultEventParam();
        param.sign = 0;
        param.data = model;
        param.sceneId = scene_victory.sceneProto;

        Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, (object)10026, param, null);

        // Both result handlers end the same way: the panel is hidden, the copy story is destroyed
        // and NewRoleLog is called with the scene proto id and 1.
        Singleton<BattlePanelView>.Instance.SetActive(false);
        CopyStoryManager.Instance.Destruct();

        NewRoleLog(m_sceneVo.protoid, 1);
    }

    private void On_S2C_Scene_Mission_fail(ProtoBase proto) {

        MainView.Instance.teamHead.ShowHeadInfo(false);

        UGUIHUDManager.GetInstance().ShowGoTip(false);        

        Proto_S2C_Scene_Mission_fail scene_fail = proto as Proto_S2C_Scene_Mission_fail;

        int sceneId = scene_fail.sceneProto;

        LuaEventParams.CopyResultEventParam param = new LuaEventParams.CopyResultEventParam();
        // sign 1 marks a failure for the same result window that victory opens with sign 0; data
        // stays unset.
        param.sign = 1;
        param.sceneId = sceneId;

        Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, (object)10026, param, null);

        Singleton<BattlePanelView>.Instance.SetActive(false);
        CopyStoryManager.Instance.Destruct();

        NewRoleLog(m_sceneVo.protoid, 1);
    }

    private void On_S2C_Scene_Player_relive(ProtoBase proto) {
        Proto_S2C_Scene_Player_relive param = proto as Proto_S2C_Scene_Player_relive;

        EntityPlayer player = EntityManager.Instance.GetEntity(param.roleId) as EntityPlayer;
        if (player != null) {
            // Any known player is revived. Only the main role also gets its battle panel shown
            // again and its state set to NORMAL.
            player.ReLife();

            if (param.roleId == DataEntry.roleModel.RoleId) {
                Singleton<BattlePanelView>.Instance.SetActive(true);
                GlobalStateManager.PlayerState = GlobalState.PlayerState.NORMAL;
            }

            // Same all-zero rule as Obj_die: the position is applied after revival only when at
            // least one coordinate is non-zero.
            if ((param.posX != 0.0f) || (param.posY != 0.0f) || (param.posZ != 0.0f))
                player.SetPosition(param.posX, param.posY, param.posZ);
        }
    }

    private void On_S2C_Scene_Changeweapon_begin(ProtoBase proto) {
        Proto_S2C_Scene_Changeweapon_begin param = proto as Proto_S2C_Scene_Changeweapon_begin;

        EntityPlayer player = EntityManager.Instance.GetEntity(param.gid) as EntityPlayer;
        if (player != null) {
            // Plays constant action 5 on the player that started the swap, the same action
            // ChangeWeapon plays locally before asking the server.
            player.ActionBegin_Const(5, true);
        }
    }

    private void On_S2C_Scene_Changeweapon_done(ProtoBase proto) {
    }

    private void On_S2C_Scene_Obj_interactive(ProtoBase proto) {
        Proto_S2C_Scene_Obj_interactive param = proto as Proto_S2C_Scene_Obj_interactive;
        EntityBase entity1 = EntityManager.Instance.GetEntity(param.gid);
        EntityBase entity2 = EntityManager.Instance.GetEntity(param.roleId);

        // Both the object and the interacting role must be known locally; otherwise the message is
        // dropped.
        if (entity1 != null && entity2 != null) {
            entity1.OnInteractive(entity2, false);
        }
    }

    private void On_S2C_Scene_Player_autofight(ProtoBase proto) {
        Proto_S2C_Scene_Player_autofight param = proto as Proto_S2C_Scene_Player_autofight;
        EntityBase entity = EntityManager.Instance.GetEntity(param.roleId);

        if (entity != null) {
            // Values 0 to 2 are cast straight to AUTO_FIGHT_STATE; anything else, e.g. -1 or 3,
            // becomes DISABLE.
            if (param.isAuto < 0 || param.isAuto > 2)
                entity.AutoFight = RoleConst.AUTO_FIGHT_STATE.DISABLE;
            else
                entity.AutoFight = (RoleConst.AUTO_FIGHT_STATE)param.isAuto;
        }
    }

    private void On_S2C_Scene_On_carrier(ProtoBase proto) {
        Proto_S2C_Scene_On_carrier param = proto as Proto_S2C_Scene_On_carrier;

        // Nothing is done while the main role is the judge; otherwise the named player mounts the
        // carrier given by carrierInfo.protoId.
        if (EntityMainRole.Instance.IsJudge) {
        } else {
            EntityPlayer player = EntityManager.Instance.GetEntity(param.roleId) as EntityPlayer;
            if (player != null) {
                player.GetOnCarrier(true, param.carrierInfo.protoId);
            }
        }
    }

    private void UseSkill(int iSkillIndex) {
        // The skill index from the local event goes straight to the main role; no server message
        // is sent here.
        EntityMainRole.Instance.RoleUseSkill(iSkillIndex);
    }

    private void UseBuff(int buffId, float time = 0) {
        EntityMainRole.Instance.RoleUseBuff(buffId, time);
    }

    private void ChangeWeapon() {
        // Nothing happens while the main role is unavailable. Otherwise the swap action plays at
        // once, and the begin request goes to the server with the role's gid.
        if (EntityMainRole.Instance.IsUnAvailable())
            return;

        EntityMainRole.Instance.ActionBegin_Const(5, true);

        Proto_C2S_Scene_Changeweapon_begin proto = new Proto_C2S_Scene_Changeweapon_begin();
        proto.gid = EntityMainRole.Instance.gid;

        Engine.NetSocketManager.Instance.SendMessage(proto);        // request change weapon
    }

    private void AddEffectAtBuffPoint(string effectName) {
        string strURL = URLConst.GetEffect(effectName);

        // The model loads asynchronously. The callback captures strURL and effectName, so the name
        // and the log text belong to this call even if other loads start first.
        IzModelCache.ON_MODEL_LOADED FinishCallback = delegate (UnityEngine.GameObject kGO, object kArg) {
            if (kGO == null) {
                // 特效加载失败
                Logger.LogError("模型加载失败:" + strURL);
                return;
            }
            kGO.name = effectName;
            // The effect is parented under the main role's BuffPoint_4 as it is when the load
            // completes, not when the load was requested.
            UtilsForLua.SetParents(EntityMainRole.Instance.BuffPoint_4.gameObject,kGO);
            UtilsExtends.SetActiveExt(kGO, true);
        };
        // 异步读取模型
        IzModelCache.ms_kSig.GetModel(strURL, FinishCallback, null, 100, false);
    }
    protected override void SyncOutObjViewin(int roleId) {
        // An object leaving view is resynced by having EntityManager send its sync message for
        // that role id.
        EntityManager.Instance.SendSyncEntityMsg(roleId);
    }
}
