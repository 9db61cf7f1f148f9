/*
 * Represents a networked player character. It takes its identity, HP, speed, avatar and weapon
 * from server packets, and builds either a human model or a carrier model. Weapons load
 * asynchronously through IzModelCache. Each update moves the weapon between the hand mounts and
 * the back mounts, depending on whether the player is engaged. GetOnCarrier swaps forms by
 * releasing the entity and rebuilding it in place. The class also reports deaths to the server,
 * adds a buff on revival and seeds the AI memory with the skills the current form may use.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using Buff;
using Object = UnityEngine.Object;

/// <summary>
/// 玩家
/// </summary>
public class EntityPlayer : EntityMoveable
{
    /// <summary>
    /// Compared with DataEntry.roleModel.RoleId in ReLife, so the HP bar is reset only for players
    /// other than the local role.
    /// </summary>
    protected int m_roleId;  //玩家id
    protected string m_RoleName;
    protected string m_strGuildName = "";  //仙盟名

    /// <summary>
    /// Kept while riding a carrier so that GetOnCarrier(false) can pass it back to SetHumanModel.
    /// UpdateWeaponPostion checks it for the two-handed case.
    /// </summary>
    protected int m_WeaponType;  //武器类型
    /// <summary>
    /// Both carrier fields are cleared by Release, so GetOnCarrier sets them only after calling
    /// Release.
    /// </summary>
    protected bool _isInCarrier;  //是否处于载具
    protected int _carrierId;  //载具id

    //位移技能用配置速度，此时滚动速度为rollSpeed而非m_moveSpeed
    protected float m_rollSpeed = 0;

    //当前移动方向，只用于技能外部修改方向，这个方向跟模型朝向无关
    //特别是副本外
    public Vector3 m_vMoveDirection = Vector3.zero;

    //当前滚动方向
    protected Vector3 m_vRollDirection = Vector3.zero;

    /// <summary>
    /// Also passed as the LoadWeapon callback argument, which is how OnWeaponLoaded finds the
    /// weapon config.
    /// </summary>
    protected int m_WeaponId = 0;
    /// <summary>
    /// Rebuilt on every SetHumanModel call, after the previous instance is cleared.
    /// </summary>
    protected WeaponHeat m_WeaponHeat = null;  //枪热度

    /// <summary>
    /// Last avatar applied. ChangeAvatar compares its gun with the incoming one before overwriting
    /// it.
    /// </summary>
    protected Proto_p_human_avatar_info _avatar;
    private MovementInfo m_CurMoveCmd = new MovementInfo(-1);
    private float m_ReviseSpeed = 0;

    //玩家面对面走动
    private NavMeshPath m_guessPath = new NavMeshPath();

    /// <summary>
    /// Starts disabled. ResetAISkill adds the extra role skills only when this is AUTO_FULL.
    /// </summary>
    protected RoleConst.AUTO_FIGHT_STATE m_AutoFight = RoleConst.AUTO_FIGHT_STATE.DISABLE;
    /// <summary>
    /// Set by SetGunHoldTypeOnSkilling. 隐藏 hides the weapon through WeaponHeat, and 背着 keeps it on
    /// the back even when engaged.
    /// </summary>
    protected SKILL_GUN_HOLD_STATE m_skillGunHoldType = SKILL_GUN_HOLD_STATE.普通;

    //用于替换模型的武器
    private string m_strWeaponUrl;

    //玩家出生过程的特效
    private EntityBornEffect _appearEffect;

    //创建玩家
    public static EntityBase Creator(int gid)
    {
        // Factory keyed by gid that returns a fresh player.
        return new EntityPlayer(gid);
    }

    /// <summary>
    /// Registers the entity with BuffMgr; ResetInfo removes it again.
    /// </summary>
    public EntityPlayer(int gid)
    {
        m_gid = gid;
        m_entityType = (int)EntityType.PLAYER;
        m_ReviseSpeed = m_moveSpeed;
        Buff.BuffMgr.Instance.LoadObj(this);
        m_damageCount = 0;
    }

    public int DamageCount { get { return m_damageCount; } }

    /// <summary>
    /// Unlike the gid constructor, this one sets no gid and does not register with BuffMgr.
    /// </summary>
    public EntityPlayer()
    {
        m_entityType = (int)EntityType.PLAYER;
        m_ReviseSpeed = m_moveSpeed;
    }

    /// <summary>
    /// 设置玩家视野数据包
    /// </summary>
    public virtual void UpdateDataModel(Proto_p_human_obj_view_info info)
    {
        // Fills identity and HP, then applies speed before SetHumanModel, so a model created there
        // starts with the right speed. Current HP goes into both the fixed and final arrays, but
        // max HP goes only into the final array.
        m_damageCount = 0;
        RoleProtoVo vo = DataEntry.roleModel.GetRoleProtoVo(info.career);
        m_roleId = info.roleId;
        m_camp = info.force;
        m_RoleName = info.roleName;
        m_protoId = info.career;
        m_strGuildName = info.guildName;

        GameDispatcher.Dispatch<object>(CSharpGameEvent.PLAYER_GUILD_INFO_UPDATE, this);

        m_AttrFixed[(int)FightConst.AttrType.CURRENT_HP] = info.curhp;
        m_AttrFinal[(int)FightConst.AttrType.CURRENT_HP] = info.curhp;
        m_AttrFinal[(int)FightConst.AttrType.MAX_HP] = info.maxhp;
        //服务端有可能会传0过来. Sample : World flash.

        int weaponVoId = DataEntry.itemModel.GetItemVo(info.gun1).objId;
        // A zero weapon id is logged, and the weapon config lookup below still runs with it.
        if (weaponVoId == 0) {
            Debug.LogError(string.Format("Proto_p_human_obj_view_info协议包gun1为{0}", info.gun1));
        }

        int weaponType = DataEntry.weaponModel.GetWeaponConfig(weaponVoId).weaponType;
        SetModelSpeed(info.speed);

        // Creates and loads a model only when none exists yet; otherwise it only refreshes avatar
        // and weapon state.
        SetHumanModel(info.avatar, weaponVoId, weaponType);
    }

    protected override void OnResLoaded()
    {
        base.OnResLoaded();

        // Reuses an existing CharacterController or adds one, and makes it the entity's collider.
        // MoveRolling moves through it.
        m_kCC = gameObject.GetComponent<CharacterController>();
        if (m_kCC == null)
        {
            m_kCC = gameObject.AddComponent<CharacterController>();
        }
        m_kMyCollider = m_kCC;

        // The BoxCollider is switched off so the CharacterController is the active collider.
        BoxCollider mbc = gameObject.GetComponent<BoxCollider>();
        if (mbc != null)
        {
            mbc.enabled = false;
            mbc.isTrigger = false;
        }

        // weaponId is the callback argument, so OnWeaponLoaded receives the config id rather than
        // the prefab id.
        LoadWeapon(_avatar.gun, weaponId);

        activedAI = false;

        ShowHp(true);

        // Must run after the carrier flag is final, because ResetAISkill chooses carrier or weapon
        // skills from it.
        InitAI();

        UpdateWeaponPostion();

        // Only a carrier rebuild plays the born effect; GetOnCarrier sets _isInCarrier before
        // SetCarrierModel loads resources.
        if (_isInCarrier)
        {
            ShowBornEffect();
        }
    }

    /// <summary>
    /// The city multiplier is applied to the raw value each time, so it does not stack across
    /// calls. For example, a speed of 4 becomes 6 in a city scene and stays 4 elsewhere.
    /// </summary>
    protected void SetModelSpeed(float speed)
    {
        m_moveSpeed = speed;

        if (DataEntry.sceneModel.IsCitySceneByType(DataEntry.roleModel.SceneType))
        {
            m_moveSpeed *= 1.5f;
        }
    }



    /// <summary>
    /// 设置玩家Avatar数据
    /// </summary>
    /// <param name="avatar"></param>
    protected void SetHumanModel(Proto_p_human_avatar_info avatar, int weaponId, int weaponType)
    {
        // The weapon heat is replaced on every call, even when only the model is rebuilt, so any
        // heat state is cleared.
        _avatar = avatar;
        m_prefabId = avatar.body;

        m_WeaponId = weaponId;
        m_WeaponType = weaponType;

        if (m_WeaponHeat != null)
        {
            m_WeaponHeat.Clear();
        }

        m_WeaponHeat = new WeaponHeat(weaponId, this);

        // GetOnCarrier calls Release first, so this branch rebuilds the model after a form change.
        if (m_kMyGameObject == null || m_kMyTransform == null)
        {
            CreateDefaultModel();
            LoadRes();
        }
    }

    /// <summary>
    /// 使用载具时设置model
    /// </summary>
    /// <param name="id"></param>
    private void SetCarrierModel(int id)
    {
        // The carrier vo is used without a null check. Marking IsBorning and setting Intype to the
        // vo's effect happens before the model is created and loaded.
        CarrierVo vo = DataEntry.roleModel.GetCarrierVo(id);

        IsBorning = true;
        Intype = vo.effect;
        m_prefabId = vo.modelId;
        InitCarrierAttrs(vo);
        SetModelSpeed(vo.speed);
        CreateDefaultModel();
        LoadRes();
    }

    /// <summary>
    /// Speed is always set from the carrier. HP, attack and defense are set only when a battle
    /// level entry exists for the chosen level.
    /// </summary>
    private void InitCarrierAttrs(CarrierVo carrierVo)
    {
        InitCarrierAttrs((int)FightConst.AttrType.SPEED, carrierVo.speed, 0);

        // Starts from the local role's level; in a tower scene, the team level for this entity's
        // camp replaces it when team data exists.
        int lv = DataEntry.roleModel.Lv;
        SceneBase scene = Scene;
        if (scene != null && scene.SceneType == SceneType.TOWERT_SCENE)
        {
            Tower5v5TeamData teamData = (scene as SceneTower5V5).GetTeamData(camp);
            if (teamData != null)
            {
                lv = teamData.lv;
            }
        }

        BattleLevelVo battleLevelVo = DataEntry.roleModel.GetBattleLevelVo(lv);
        if (battleLevelVo != null)
        {
            float maxHp = RoleAttrUtils.GetBattleLevelAttr(carrierVo.maxhp, carrierVo.maxhpFactor,
                battleLevelVo.carrierNumb, lv);
            // A carrier starts at full health, with current HP equal to max HP.
            float curHp = maxHp;
            float att = RoleAttrUtils.GetBattleLevelAttr(carrierVo.att, carrierVo.attFactor,
                battleLevelVo.carrierNumb, lv);
            float def = RoleAttrUtils.GetBattleLevelAttr(carrierVo.def, carrierVo.defFactor,
                battleLevelVo.carrierNumb, lv);

            InitCarrierAttrs((int)FightConst.AttrType.MAX_HP, maxHp, 0);
            InitCarrierAttrs((int)FightConst.AttrType.CURRENT_HP, curHp, 0);
            InitCarrierAttrs((int)FightConst.AttrType.ATTACK, att, 0);
            InitCarrierAttrs((int)FightConst.AttrType.DEFENSE, def, 0);
        }
    }

    /// <summary>
    /// Ids outside the attribute array are ignored. Final equals fixed times (1 + percent); for
    /// example, fixed 100 with percent 0.2 gives 120. The carrier calls pass percent 0, so final
    /// equals fixed.
    /// </summary>
    private void InitCarrierAttrs(int attrId, float attrFix, float attrPercent)
    {
        if (attrId >= 0 && attrId < m_AttrFixed.Length)
        {
            m_AttrFixed[attrId] = attrFix;
            m_AttrPercent[attrId] = attrPercent;
            m_AttrFinal[attrId] = attrFix * (1 + attrPercent);
        }
    }
    /// <summary>
    /// Scene, parent and position are captured before Release and Reset and restored afterwards, so
    /// the rebuilt model appears in the same scene, hierarchy and spot. Dismounting reuses the
    /// stored avatar and weapon.
    /// </summary>
    public virtual void GetOnCarrier(bool b, int id = 0)
    {
        SceneBase scene = Scene;
        Transform parent = this.parent;
        Vector3 position = this.position;

        Release(false);
        Reset(gid);

        _isInCarrier = b;
        _carrierId = id;

        if (_isInCarrier)
        {
            SetCarrierModel(id);
        }
        else
        {
            SetHumanModel(_avatar, m_WeaponId, m_WeaponType);
        }

        Scene = scene;
        this.parent = parent;
        this.position = position;
    }
    #region 构造和销毁

    /// <summary>
    /// Counterpart to the gid constructor: disposes skill control and removes the entity from the
    /// buff effect cache and from BuffMgr.
    /// </summary>
    private void ResetInfo()
    {
        //忙碌状态
        SkillCtrl.Dispose();
        BuffEffectMgr.Instance.RemoveCachedEffect(this);
        Buff.BuffMgr.Instance.RemoveObj(this);

    }

    #endregion

    #region avatar更新

    /// <summary>
    /// 更新avatar数据
    /// </summary>
    /// <param name="info"></param>
    public void ChangeAvatar(Proto_p_human_avatar_info info)
    {
        // Only the prefab id is updated; the body model is not rebuilt by this method.
        if (info.body != m_prefabId)
        {
            m_prefabId = info.body;
        }

        // 如果是载具、替换的武器不做显示
        if (info.gun != _avatar.gun && !_isInCarrier)
        {
            LoadWeapon(info.gun, m_WeaponId);
        }

        // Stored last, so the comparison above sees the previous avatar.
        _avatar = info;
    }

    //加载头
    protected virtual void LoadHead(int headId)
    {

        // The head model is fetched through the cache. The callback captures its material into a
        // new shader wrapper and parents it under HeadTrans.
        int iResId = headId;
        string sURL = URLConst.GetModel(iResId.ToString());
        IzModelCache.ON_MODEL_LOADED pDelReceiver = delegate(GameObject kGO, object kArg)
        {
            m_defaultHeadShader = new ShaderWrapper();
            m_defaultHeadShader.SetShader(kGO.renderer.material);

            kGO.transform.SetParentExt(HeadTrans, false);
            m_kHeadTrans = kGO.transform;
            kGO.SetActiveExt(true);
        };

        IzModelCache.ms_kSig.GetModel(sURL, pDelReceiver, null, 100);
    }

    /// <summary>
    /// Has no body here; Release calls it before ReclaimWeapon.
    /// </summary>
    protected virtual void ReclaimHead()
    {
    }

    //加载武器
    protected virtual void LoadWeapon(int prefabId, object callbackparam = null)
    {
        // Before requesting a new weapon, the old one is returned to the cache under the URL it
        // was loaded with, and the left-hand copy is destroyed.
        if (!string.IsNullOrEmpty(m_strWeaponUrl) && m_kWeaponTrans != null)
        {
            IzModelCache.ms_kSig.ReclaimModel(m_strWeaponUrl, m_kWeaponTrans.gameObject);
        }

        if (m_kWeaponCopyTrans != null)
        {
            GameObjectExt.Destroy(m_kWeaponCopyTrans.gameObject);
            m_kWeaponCopyTrans = null;
        }

        string strURL = (URLConst.GetModel(prefabId.ToString()));
        IzModelCache.ON_MODEL_LOADED pDelReceiver = delegate(GameObject kGO, object kArg)
        {
            // A failed load is logged with its URL and nothing else happens, so OnWeaponLoaded is
            // not called.
            if (kGO == null)
            {
                Debug.LogError("KGO:" + strURL);
                return;
            }

            kGO.ResetLocalPosition();
            kGO.transform.SetParentExt(rightWeaponTrans, false);
            m_kWeaponTrans = kGO.transform;
            kGO.SetActiveExt(true);

            if (m_kWeaponTrans != null)
            {
                // Looks up the LaserScope child on the newly loaded weapon.
                m_kLaserScopeTrans = m_kWeaponTrans.FindChild("LaserScope");
            }

            OnWeaponLoaded(kGO, callbackparam);
        };

        IzModelCache.ms_kSig.GetModel(strURL, pDelReceiver, callbackparam, 100);

        // Remembered so the next LoadWeapon call can return this model to the cache.
        m_strWeaponUrl = strURL;
    }

    /// <summary>
    /// 武器加载完成 ，weaponId武器资源通用ID
    /// </summary>
    protected virtual void OnWeaponLoaded(GameObject weaponObj, object weaponId)
    {
        // With no callback argument, heat binding, the two-handed copy and the swap event are all
        // skipped.
        if (weaponId == null)
        {
            return;
        }

        // The boxed argument must be an int weapon config id.
        WeaponVo vo = DataEntry.weaponModel.GetWeaponConfig((int)weaponId);

        //主角更新武器热度消息
        m_WeaponHeat.WeaponObj = weaponObj;

        // Moves the weapon to the first sibling position under its mount.
        weaponObj.transform.SetAsFirstSibling();
        // Only the main role updates the heat bar. The same WeaponHeatInfo object is sent twice:
        // the first time IsPrimary is true because WeaponObj was just set, the second time with
        // IsPrimary flipped.
        if (this as EntityMainRole != null)
        {
            WeaponHeatInfo weaponHeatInfo = new WeaponHeatInfo();
            weaponHeatInfo.IsOverHeat = m_WeaponHeat.OverHeat;
            weaponHeatInfo.CurrentHeatRate = m_WeaponHeat.HeatRate;
            if (m_WeaponHeat.WeaponObj != null)
            {
                weaponHeatInfo.IsPrimary = true;
            }
            else
            {
                weaponHeatInfo.IsPrimary = false;
            }
            GameDispatcher.Dispatch<object>(CSharpGameEvent.C2C_BATTLE_WEAPON_HEAT_BAR_STATE, weaponHeatInfo);

            weaponHeatInfo.IsOverHeat = m_WeaponHeat.OverHeat;
            weaponHeatInfo.CurrentHeatRate = m_WeaponHeat.HeatRate;
            weaponHeatInfo.IsPrimary = !weaponHeatInfo.IsPrimary;
            GameDispatcher.Dispatch<object>(CSharpGameEvent.C2C_BATTLE_WEAPON_HEAT_BAR_STATE, weaponHeatInfo);
        }

        //加载双手武器的副手
        if (vo.weaponType == (int)FightConst.WeaponType.TWO_HANDED_GUN && leftWeaponTrans != null)
        {
            // A two-handed gun is cloned into the left hand. The clone is destroyed by the next
            // LoadWeapon call or by ReclaimWeapon.
            GameObject copyObj = GameObjectExt.Instantiate(weaponObj) as GameObject;
            m_kWeaponCopyTrans = copyObj.transform;
            copyObj.transform.SetParentExt(leftWeaponTrans, false);
            copyObj.SetActiveExt(true);
        }

        // Sent after the left-hand copy exists, so listeners see the complete swap.
        if (this as EntityMainRole != null)
        {
            GameDispatcher.Dispatch(CSharpGameEvent.C2C_BATTLE_WEAPON_SWAP_COMPLETE);
        }
    }

    protected virtual void ReclaimWeapon()
    {
        // The URL is rebuilt from the weapon config's prefab id rather than taken from
        // m_strWeaponUrl.
        int prefabId = DataEntry.weaponModel.GetWeaponConfig(m_WeaponId).prefabId;

        if (m_kWeaponTrans != null)
        {
            string sURL = URLConst.GetModel(prefabId.ToString());
            IzModelCache.ms_kSig.ReclaimModel(sURL, m_kWeaponTrans.gameObject);
        }

        WeaponVo vo = DataEntry.weaponModel.GetWeaponConfig(m_WeaponId);
        // The left-hand copy is destroyed only when the current weapon is two-handed.
        if (vo.weaponType == (int)FightConst.WeaponType.TWO_HANDED_GUN && leftWeaponTrans != null)
        {
            if (m_kWeaponCopyTrans != null)
            {
                GameObjectExt.Destroy(m_kWeaponCopyTrans.gameObject);
            }
        }
    }
    #endregion

    /// <summary>
    /// 获得待机状态的技能
    /// </summary>
    public override void GetDefaultSkillInfo(out int skillId, out int skillLv, out float range)
    {
        // If no skill is found, the defaults are skill 0, level 0 and range 1.
        skillId = 0;
        skillLv = 0;
        range = 1;
        // A carrier uses its configured skill at level 1 from skillsModel. On foot, the weapon's
        // skill comes from skillModel.
        if (_isInCarrier)
        {
            CarrierVo vo = DataEntry.roleModel.GetCarrierVo(_carrierId);
            if (vo != null)
            {
                //载具默认使用1级技能
                SkillInfo info = DataEntry.skillsModel.GetSkillInfo(vo.skillId);
                if (info != null)
                {
                    skillId = info.id;
                    skillLv = 1;
                    range = info.aiRange;
                }
            }
        }
        else
        {
            SkillInfo info = DataEntry.skillModel.GetSkillInfoByWeapon(m_WeaponId);
            if (info != null)
            {
                skillId = info.id;
                skillLv = 1;
                range = info.aiRange;
            }
        }
    }

    /// <summary>
    /// 告知玩家自己属性, protected中
    /// </summary>
    public void InitPlayerAttrs(List<Proto_attr> attrFixed, List<Proto_attr> attrPercent)
    {
        // Percentages are written first so that each InitEntityAttrs call in the fixed loop reads
        // the percentage for that packet.
        for (int i = 0; i < attrPercent.Count; i++)
        {
            Proto_attr attr = attrPercent[i];
            m_AttrPercent[attr.id] = attr.val;
        }

        for (int i = 0; i < attrFixed.Count; i++)
        {
            Proto_attr attr = attrFixed[i];
            m_AttrFixed[attr.id] = attr.val;
            InitEntityAttrs(attr.id, m_AttrFixed[attr.id],  m_AttrPercent[attr.id]);
        }

        // Current HP and current armor are refilled to their maximums, and then ids 2 and 8 are
        // initialized again from the arrays.
        m_AttrFixed[(int)FightConst.AttrType.CURRENT_HP] = m_AttrFixed[(int)FightConst.AttrType.MAX_HP];
        m_AttrFixed[(int)FightConst.AttrType.CURRENT_ARMOR] = m_AttrFixed[(int)FightConst.AttrType.ARMOR];
        InitEntityAttrs(2, m_AttrFixed[2],  m_AttrPercent[2]);
        InitEntityAttrs(8, m_AttrFixed[8],  m_AttrPercent[8]);
    }


    #region overwrite


    public override void AniDie(EntityBase killer = null, bool isDoDieAction = true)
    {
        // Captured before base.AniDie runs, so the check below uses the value from before that
        // call.
        bool isDeadDelay = m_isDeadDelay;
        base.AniDie(killer, isDoDieAction);
        //向服务器发包，告诉主角死亡
        if (!isDeadDelay && Scene != null && (!Scene.ExactSync || EntityMainRole.Instance.IsJudge))
        {
            Proto_C2S_Robbase_Player_dead pkg = new Proto_C2S_Robbase_Player_dead();
            pkg.deadRoleId = gid;
            pkg.killRoleId = 0;
            // The killer id stays 0 unless the killer is a different player; self-kills and
            // non-player kills both report 0.
            if (killer is EntityPlayer && gid != killer.gid)
            {
                pkg.killRoleId = killer.gid;
            }
            NetSocketManager.Instance.SendMessage(pkg);
        }
    }

    /// <summary>
    /// 玩家复活
    /// </summary>
    public override void ReLife()
    {
        // The player dismounts before reviving, so the revival happens in human form. Speed is
        // then derived again from the SPEED attribute, including the city multiplier.
        if (_isInCarrier)
        {
            GetOnCarrier(false, 0);
        }

        base.ReLife();
        SetModelSpeed(GetAttribute((int)FightConst.AttrType.SPEED));

        //稍微检测一下，重置一下血条是否OK
        if (DataEntry.roleModel.RoleId != m_roleId)
        {
            UGUIHud.Hud hud = UGUIHUDManager.GetInstance().GetHud(gameObject);
            if (hud != null)
            {
                hud.Value = 1.0f;
            }
        }

        //properlaystand
        if(EntityMainRole.Instance.IsJudge || !Scene.ExactSync)
        {
            BuffBase buf = BuffMgr.Instance.CreateBuff((int)BuffType.PROPERLAYSTANDING, this, "");
            BuffMgr.Instance.AddBuff(this, buf);
        }
    }

    protected override void UpdateHP(float fixVal, float percentVal, int type = 0, EntityBase caster = null)
    {
        base.UpdateHP(fixVal, percentVal, type, caster);
        // The 1v1 HP event depends on the main role's scene type, not this entity's scene, and
        // fires only when PvP result role info is present.
        if ((EntityMainRole.Instance.Scene.SceneType == SceneType.SINGLE_PVP || EntityMainRole.Instance.Scene.SceneType == SceneType.WORLD_FLASH_PVP) && DataEntry.battleTypeModel.PvpRetRoleInfo != null)
        {
            GameDispatcher.Dispatch(CSharpGameEvent.C2C_PVP_1V1_PLAYER_HP);
        }
    }

    public override void SetAttibute(int attrId, float val)
    {
        base.SetAttibute(attrId, val);
        // Any attribute change raises the same 1v1 HP event under the same conditions as UpdateHP.
        if ((EntityMainRole.Instance.Scene.SceneType == SceneType.SINGLE_PVP || EntityMainRole.Instance.Scene.SceneType == SceneType.WORLD_FLASH_PVP) && DataEntry.battleTypeModel.PvpRetRoleInfo != null)
        {
            GameDispatcher.Dispatch(CSharpGameEvent.C2C_PVP_1V1_PLAYER_HP);
        }
    }
    /// <summary>
    /// Pushes the auto-shoot AI and then fills its skill list.
    /// </summary>
    protected virtual void InitAI()
    {
        //开启AI
        PushAI(AIMgr.Instance.CreateAI_PlayerAutoShoot());

        ResetAISkill();
    }

    #endregion

    #region 接受服务器消息
    /// <summary>
    /// 同步移动方向命令
    /// </summary>
    /// <param name="dirX"></param>
    /// <param name="dirZ"></param>
    /// <param name="px"></param>
    /// <param name="py"></param>
    /// <param name="pz"></param>
    /// <param name="tick"></param>
    public void SyncMoveDirection(float dirX, float dirZ, float px, float py, float pz, int tick)
    {
        // Only the horizontal direction is synced; the y component stays 0.
        Vector3 pos = new Vector3(px, py, pz);
        Vector3 dir = Vector3.zero;
        dir.x = dirX;
        dir.z = dirZ;
        m_ModMove.SyncDirTo(pos, dir, tick);
    }
    /// <summary>
    /// Wraps the coordinates into a Vector3 for the Vector3 overload.
    /// </summary>
    public void SyncMoveStop(float px, float py, float pz, int tick)
    {
        SyncMoveStop(new Vector3(px, py, pz), tick);
    }

    public void SyncCityPosition(float px, float py, float pz)
    {
    }
    #endregion
    /// <summary>
    /// Faces the roll direction and moves by direction × Time.deltaTime × m_rollSpeed. The dt
    /// parameter is not used.
    /// </summary>
    public virtual void MoveRolling(float dt)
    {
        //自身是CHaracterController，可以直接通过被动公式推动

        //在角色滚动位移的时候设置角色朝向方向和移动速度。
        transform.forward = m_vRollDirection;
        m_kCC.Move(m_vRollDirection * Time.deltaTime * m_rollSpeed);
    }

    /// <summary>
    /// Unavailable or inactive players skip the whole update. Weapon mounts are adjusted after the
    /// base update.
    /// </summary>
    public override void OnUpdate(float dt)
    {
        if (IsUnAvailable())
        {
            return;
        }

        if (!isAcitve)
        {
            return;
        }

        BaseOnUpdate(dt);

        //更新武器的位置
        UpdateWeaponPostion();
    }

    protected virtual void UpdateWeaponPostion()
    {
        // Has no effect until a weapon has loaded, or while riding a carrier.
        if (m_kWeaponTrans == null || _isInCarrier)
            return;

        m_WeaponHeat.SetHoldHide((SKILL_GUN_HOLD_STATE.隐藏 == m_skillGunHoldType));

        //待机挂腰  施法才调整右手
        if (IsEngage() && SKILL_GUN_HOLD_STATE.背着 != m_skillGunHoldType)
        {
            //如果挂载点不是父子关系，则调整
            if (m_kWeaponTrans != null && m_kWeaponTrans.parent != rightWeaponTrans)
            {
                m_kWeaponTrans.SetParentExt(rightWeaponTrans, false);
            }

            if (m_WeaponType == (int)FightConst.WeaponType.TWO_HANDED_GUN)
            {
                if (m_kWeaponCopyTrans != null && m_kWeaponCopyTrans.parent != leftWeaponTrans)
                {
                    m_kWeaponCopyTrans.SetParentExt(leftWeaponTrans, false);
                }
            }
        }
        else
        {
            Transform _targetback = back1Trans;
            if (m_kWeaponTrans != null && m_kWeaponTrans.parent != _targetback)
            {
                m_kWeaponTrans.SetParentExt(_targetback, false);
            }

            if (m_WeaponType == (int)FightConst.WeaponType.TWO_HANDED_GUN)
            {
                _targetback = back3Trans;
                if (m_kWeaponCopyTrans != null && m_kWeaponCopyTrans.parent != _targetback)
                {
                    m_kWeaponCopyTrans.SetParentExt(_targetback, false);
                }
            }
        }
    }

    /// <summary>
    /// Lets a subclass that overrides OnUpdate call EntityMoveable.OnUpdate directly.
    /// </summary>
    protected void BaseOnUpdate(float dt)
    {
        base.OnUpdate(dt);
    }

    #region 获取信息
    /// <summary>
    /// 返回角色控制器
    /// </summary>
    public CharacterController characterController
    {
        get { return m_kCC; }
    }
    /// <summary>
    /// 武器热度控制
    /// </summary>
    public WeaponHeat CurrentWeaponHeat
    {
        get { return m_WeaponHeat; }
    }

    /// <summary>
    /// 武器类型
    /// </summary>
    public override int CurrentWeaponType
    {
        get { return m_WeaponType; }
    }

    /// <summary>
    /// 是否处于载具中
    /// </summary>
    public bool isOnCarrier
    {
        get { return _isInCarrier; }
    }

    /// <summary>
    /// 载具id
    /// </summary>
    public int CarrierId
    {
        get { return _carrierId; }
    }

    /// <summary>
    /// 武器id
    /// </summary>
    public int weaponId
    {
        get { return m_WeaponId; }
    }

    /// <summary>
    /// 仙盟名
    /// </summary>
    public string GuildName
    {
        get { return m_strGuildName; }
    }

    public string Name
    {
        get
        {
            return m_RoleName;
        }
    }

    public override void SetGunHoldTypeOnSkilling(SKILL_GUN_HOLD_STATE type)
    {
        // Read by UpdateWeaponPostion on the next update.
        m_skillGunHoldType = type;
    }

    /// <summary>
    /// 是否武器攻击技能
    /// </summary>
    /// <returns></returns>
    public bool IsShootSkill(int skillId)
    {
        // While riding a carrier, every skill counts as a shoot skill. On foot, only the weapon's
        // configured skill does.
        if (_isInCarrier)
        {
            return true;
        }
        else
        {
            WeaponVo vo = DataEntry.weaponModel.GetWeaponConfig(m_WeaponId);
            return vo != null && vo.skillId == skillId;
        }
    }

    #endregion

    public override void SyncSkill(int id, int lv, int camp, Vector3 forward, EntityBase target, Vector3? preBeginPos, Vector3? preBeginDir, Vector3? preEndPos, float time, int comboId = 0)
    {
        base.SyncSkill(id, lv, camp, forward, target, preBeginPos, preBeginDir, preEndPos, time, comboId);
        // The last-use time feeds IsPlayerSelfUsingSkill; the shoot time is updated only for shoot
        // skills.
        m_last_player_self_use_skill_tick = time;
        if (IsShootSkill(id))
        {
            m_last_shoot_tick = time;
        }
    }

    public virtual void SyncSpecialMove(sbyte type, float x, float y, float z)
    {
        if (IsUnAvailable())
            return;

        // Only FLASH_MOVE acts, by teleporting to the given point. Both flush types and unknown
        // types are ignored.
        switch (type)
        {
            case (sbyte)SPECIAL_MOVE_TYPE.FLASH_MOVE:
                {
                    position = new Vector3(x, y, z);
                }
                break;
            case (sbyte)SPECIAL_MOVE_TYPE.LEFT_FLUSH:
                {

                }
                break;
            case (sbyte)SPECIAL_MOVE_TYPE.RIGHT_FLUSH:
                {

                }
                break;
        }
    }

    /// <summary>
    /// 是不是玩家自己的控制的移动
    /// </summary>
    /// <returns></returns>
    public override bool IsPlayerControlMove()
    {
        // The move counts as player-driven whenever the director direction is non-zero.
        return m_ModMove.GetDirectorDir() != Vector3.zero;
    }

    public override bool IsPlayerSelfUsingSkill()
    {
        // True for 333 ticks after the last synced skill; for example, a skill at tick 1000 keeps
        // this true until tick 1333.
        return TimeManager.Instance.ServerTick < m_last_player_self_use_skill_tick + 333;
    }

    #region 自动战斗

    public override RoleConst.AUTO_FIGHT_STATE AutoFight
    {
        get { return m_AutoFight; }
        // Disabling stops movement and clears the AI target. The skill list is not rebuilt here.
        set
        {
            m_AutoFight = value;
            if (m_AutoFight == RoleConst.AUTO_FIGHT_STATE.DISABLE)
            {
                MoveStop(true);
                m_AIMemory.ClearTarget();
            }
        }
    }

    public virtual void ResetAISkill()
    {
        // Without AI memory, nothing happens. Otherwise the list is cleared and reseeded with the
        // default skill, which is also selected as current.
        AIMemory memory = GetAIMemory();
        if (memory == null)
            return;

        memory.ClearAvailibleSkill();
        int defaultSkillId, defaultSkillLv;
        float skillRange;
        GetDefaultSkillInfo(out defaultSkillId, out defaultSkillLv, out skillRange);
        memory.AddAvailibleSkill(defaultSkillId, defaultSkillLv);
        memory.SetToDefaultSkill();

        if (!_isInCarrier)
        {
            //如果是自动技能全开
            if (m_AutoFight == RoleConst.AUTO_FIGHT_STATE.AUTO_FULL)
            {
                WeaponVo vo = DataEntry.weaponModel.GetWeaponConfig(m_WeaponId);
                if (vo != null)
                {
                    int roleLevel = DataEntry.roleModel.Lv;
                    // In AUTO_FULL, role skills for the weapon's slot are added only when they
                    // have a level above 0 and the local role level meets the requirement. For
                    // example, a level 30 role skips a skill that needs level 35.
                    List<Proto_skillInfo> skillList = DataEntry.skillRoleModel.GetRoleSkillListByPos(ProtoId, vo.epos);
                    for (int i = 0; i < skillList.Count; i++)
                    {
                        Proto_skillInfo skill = skillList[i];
                        SkillVo info = DataEntry.skillModel.GetSkillConfig(skill.skillId, skill.lv);
                        if (info != null && skill.lv > 0 &&
                            roleLevel >= info.rolelv)
                        {
                            memory.AddAvailibleSkill(skill.skillId, skill.lv);
                        }
                    }
                }
            }
        }
    }

    #endregion

    public override void OnDieEnd(EntityBase killer = null, bool isDelay = true, uint delayTime = 200, bool isRelease = true)
    {
        // Always passes isRelease as false to the base, whatever the caller requested.
        base.OnDieEnd(killer, isDelay, delayTime, false);
    }

    /// <summary>
    /// 释放
    /// </summary>
    public override void Release(bool bCache = true)
    {
        // The carrier state is cleared before the head and weapon are reclaimed and the base
        // release runs.
        _isInCarrier = false;
        _carrierId = 0;

        ReclaimHead();
        ReclaimWeapon();
        base.Release(bCache);
    }
}
