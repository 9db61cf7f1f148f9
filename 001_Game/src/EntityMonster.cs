/*
 * Drives a monster or boss entity. UpdateDataModel copies config stats into attributes and starts
 * the model load. OnResLoaded scales the model, records the body renderer's shader and starts the
 * AI. OnUpdate runs the base logic plus a one-time boss HP panel setup. Each hit swaps the body to
 * a flash shader whose rim brightness rises and then falls over EffectTime, driven by a
 * GlobalTimer update callback. A boss can spawn hidden while a warning effect plays and is
 * revealed by ShowBossUP. Boss HP and armor changes go to the battle boss UI and a game event.
 */
using System.Collections.Generic;
using AI;
using Buff;
using GameLogic.Match3v3;
using LuaInterface;
using UnityEngine;

public class EntityMonster : EntityMoveable
{
    private Shader m_shaderDefault;
    private Shader m_shaderSpecRim;
    private GameObject m_kBody;

    /// <summary>
    /// Half of EffectTime, the point where rim brightness turns from rising to falling.
    /// </summary>
    private float m_fHalfEffectTime;

    /// <summary>
    /// Original spec-rim material values, saved only when the default shader is the spec-rim shader
    /// so they can be restored after a flash.
    /// </summary>
    private float m_fOriginAmbientBrightness;
    private float m_fOriginRimPow;
    private float m_fOriginRimBrightness;
    private Color m_kOriginRimColor;
    private Color m_kOriginAmbientColor;
    /// <summary>
    /// Brightness change per second; with the defaults this is (5 - 0) / 0.05 = 100.
    /// </summary>
    private float m_fRimChangeRate;
    private float m_fRimBrightness;
    /// <summary>
    /// Rim方案的Shader效果，可自定义
    /// </summary>
    public Color RimColor = Color.white;
    public Color AmbientColor = Color.white;
    /// <summary>
    /// Time since the latest hit; reset on every hit, so repeated hits extend the flash.
    /// </summary>
    private float m_fEffectLastTime = 0;
    public float EffectTime = 0.1f;
    public float AmbientBrightness = 1;
    public float RimPow = 0.83f;
    public float MinRimBrightness = 0;
    public float MaxRimBrightness = 5;
    private bool m_bOriginShaderIsSpecRim = false;
    bool isShowWaring = false;
    bool m_isBoss = false;
    /// <summary>
    /// Makes the boss panel set up only once per life; Release resets it.
    /// </summary>
    bool isShowBossHp = false;
    private MonsterVo m_kMonsterVo;
    private Engine.BossWarnEffect m_kWarnEffect;
    public static EntityBase Creator(int gid)
    {
        return new EntityMonster(gid);
    }
    public EntityMonster(int gid)
    {
        m_gid = gid;
        m_entityType = (int)VoBase.ENTITY_TYPE.MONSTER;
        BuffMgr.Instance.LoadObj(this);
        m_kWarnEffect = new Engine.BossWarnEffect();
    }
    bool isWaringEffectShowing = false;
    public void UpdateDataModel(MonsterVo monsterVo, bool isWaringEffectShowing)
    {
        m_kMonsterVo = monsterVo;
        this.isWaringEffectShowing=isWaringEffectShowing;
        IsBorning = true;
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_maxHp, monsterVo.maxhp, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_hp, monsterVo.maxhp, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_att, monsterVo.att, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_def, monsterVo.def, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_shieldVal, monsterVo.armor, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_curShiedVal, monsterVo.armor, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_crit, monsterVo.crit, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_anticrit, monsterVo.anticrit, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_cri, monsterVo.poji, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_anticri, monsterVo.antipoji, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_block, monsterVo.block, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_antiblock, monsterVo.antiblock, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_pendamrate, monsterVo.damadd, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_damageIncrease, monsterVo.daminc, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_damageDecrease, monsterVo.damdec, 0f);
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_moveSpd, monsterVo.speed, 0f);
        bodyType = (BODY_TYPE)monsterVo.mtype;
        m_protoId = monsterVo.protoid;
        m_lev = monsterVo.lv;
        m_prefabId = monsterVo.prefabid;
        m_moveSpeed = monsterVo.speed;
        m_isBoss = monsterVo.isBoss();
        CreateDefaultModel();
        LoadRes();
        if (m_isBoss)
        {
            SetETBStatus(NEW_ENTITY_STATUS.NES_BOSS);
        }
        // While the warning effect plays, the monster stays inactive and OnUpdate does nothing
        // until ShowBossUP.
        if (isWaringEffectShowing)
        {
            SetActive(false);
        }
        else
        {
            SetActive(true);
            ShowBornEffect();
        }

        // In this scene type a boss's current HP is rescaled after setup, while max HP stays
        // unchanged; for example, boss_hp_per 5000 on a 20000 max HP boss gives 5000 / 10000 *
        // 20000 = 10000 HP.
        if (SceneController.Instance.CurrentScene.SceneType == SCENE_TYPE.SCENE_PVE_PATA && m_isBoss)
        {
            InitEntityAttrs((int)Proto_obj_attr.obj_attr_hp, DataEntry.pataModel.PataInfo.boss_hp_per / 10000.0f * monsterVo.maxhp, 0f);
        }
    }
    public override bool ImBoss() { return isBoss; }
    public bool isBoss
    {
        get { return m_isBoss; }
    }
    private void CreateAI()
    {
        m_IsInAIStatus = true;
        // AI type and parameters come from the config, so m_kMonsterVo must already be set.
        AIBase kAIBase = AIMgr.Instance.CreateAI(m_kMonsterVo.ai, m_kMonsterVo.GetAIParamList());
        PushAI(kAIBase);
    }
    protected override void OnResLoaded()
    {
        base.OnResLoaded();
        m_kMyTransform.localScale = Vector3.one * m_kMonsterVo.scale;
        ShowHp(true);

        m_shaderSpecRim = Shaders.Find("Custom/ShineOnHit");
        // Without a Body child the method returns here, so there is no flash shader setup, no
        // avoidance change and no AI.
        m_kBody = m_kPropsProxy.GetGameObject("Body");
        if (m_kBody != null)
            m_kRenderer = m_kBody.GetComponent<Renderer>();
        else
        {
            return;
        }
        m_shaderDefault = m_kRenderer.material.shader;
        m_fHalfEffectTime = EffectTime / 2.0f;
        m_fRimChangeRate = (MaxRimBrightness - MinRimBrightness) / m_fHalfEffectTime;
        m_fRimBrightness = MinRimBrightness;

        // Only this shader has its parameters saved, because ShowHitEffect writes the same
        // property names and they would otherwise stay on the material after the flash.
        if (string.Compare(m_shaderDefault.name, "Custom/XDiffSpecRim_SpecRimPerPixel") == 0)
        {
            m_bOriginShaderIsSpecRim = true;
            m_fOriginAmbientBrightness = m_kRenderer.material.GetFloat("_AmbientBrightness");
            m_fOriginRimBrightness = m_kRenderer.material.GetFloat("_RimColorBrightness");
            m_fOriginRimPow = m_kRenderer.material.GetFloat("_RimPow");
            m_kOriginRimColor = m_kRenderer.material.GetColor("_RimColor");
            m_kOriginAmbientColor = m_kRenderer.material.GetColor("_AmbientColor");
        }
        m_kNavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        CreateAI();
    }

    public override void ShowHitEffect()
    {
        base.ShowHitEffect();

        if (m_kRenderer == null) return;

        // Parameters are set only when switching in, so a hit during an active flash keeps the
        // current brightness and just restarts the timer.
        if (m_kRenderer.material.shader != m_shaderSpecRim)
        {
            m_kRenderer.material.shader = m_shaderSpecRim;
            m_kRenderer.material.SetColor("_AmbientColor", AmbientColor);
            m_kRenderer.material.SetFloat("_AmbientBrightness", AmbientBrightness);
            m_kRenderer.material.SetFloat("_RimColorBrightness", MinRimBrightness);
            m_kRenderer.material.SetColor("_RimColor", RimColor);
            m_kRenderer.material.SetFloat("_RimPow", RimPow);

            m_fRimBrightness = MinRimBrightness;
        }

        m_fEffectLastTime = 0;
        // Removing before adding keeps exactly one subscription, however many hits arrive.
        SingletonMonoBehaviour<GlobalTimer>.Instance.update -= OnShowHitEffect;
        SingletonMonoBehaviour<GlobalTimer>.Instance.update += OnShowHitEffect;
    }

    private void OnShowHitEffect(float dt)
    {
        // Unsubscribes if the renderer or material has gone away.
        if (m_kRenderer == null || m_kRenderer.material == null)
        {
            SingletonMonoBehaviour<GlobalTimer>.Instance.update -= OnShowHitEffect;
            return;
        }

        m_fEffectLastTime += dt;

        // Past EffectTime the default shader returns and the callback unsubscribes itself.
        if (m_fEffectLastTime > EffectTime)
        {
            if (m_kRenderer != null && m_kRenderer.material != null && m_shaderDefault != null)
                m_kRenderer.material.shader = m_shaderDefault;

            if (m_bOriginShaderIsSpecRim)
            {
                RevertSpecRimParams();
            }
            SingletonMonoBehaviour<GlobalTimer>.Instance.update -= OnShowHitEffect;
            return;
        }

        // The first half raises brightness by dt times the rate while it is at most
        // MaxRimBrightness; for example, dt 0.02 adds 2 at the default rate.
        if (m_fEffectLastTime <= m_fHalfEffectTime)
        {
            if (m_fRimBrightness <= MaxRimBrightness)
            {
                m_fRimBrightness += dt * m_fRimChangeRate;
            }
        }
        else
        {
            // The second half lowers brightness and clamps it at MinRimBrightness.
            m_fRimBrightness -= dt * m_fRimChangeRate;
            if (m_fRimBrightness - MinRimBrightness <= float.Epsilon)
            {
                m_fRimBrightness = MinRimBrightness;
            }
        }
        m_kRenderer.material.SetFloat("_RimColorBrightness", m_fRimBrightness);

    }

    private void RevertSpecRimParams()
    {
        m_kRenderer.material.SetColor("_AmbientColor", m_kOriginAmbientColor);
        m_kRenderer.material.SetFloat("_AmbientBrightness", m_fOriginAmbientBrightness);
        m_kRenderer.material.SetFloat("_RimColorBrightness", m_fOriginRimBrightness);
        m_kRenderer.material.SetColor("_RimColor", m_kOriginRimColor);
        m_kRenderer.material.SetFloat("_RimPow", m_fOriginRimPow);
    }

    public override void OnUpdate(float dt)
    {
        if (IsUnAvailable())
            return;
        // Hidden monsters skip all per-frame logic, including base.OnUpdate.
        if (isWaringEffectShowing)
            return;
        base.OnUpdate(dt);
        ShowBossHp();
    }
    private void ShowBossHp()
    {
        SceneBase scene = SceneController.Instance.CurrentScene;
        // Needs a fight scene whose boss HP bar has loaded; until then the setup is retried on
        // every update.
        if (scene == null || !(scene is SceneFight) || !(scene as SceneFight).isLoadedBossHp)
            return;
        if (isBoss && !isShowBossHp)
        {
            Singleton<BattlePanelView>.GetInstance().BattleBossUI.SetActive(true);
            Singleton<BattlePanelView>.GetInstance().BattleBossUI.SetBossName(m_kMonsterVo.name);
            // The last argument is current HP divided by the HP of one bar; for example, 600 HP
            // with 1000 max and bloodNum 5 gives 600 / 200 = 3.
            Singleton<BattlePanelView>.GetInstance().BattleBossUI.SetBossHp((int)m_AttrFinal[(int)Proto_obj_attr.obj_attr_hp], (int)m_AttrFinal[(int)Proto_obj_attr.obj_attr_maxHp], (int)(m_AttrFinal[(int)Proto_obj_attr.obj_attr_hp] / (m_AttrFinal[(int)Proto_obj_attr.obj_attr_maxHp] / m_kMonsterVo.bloodNum)));
            Singleton<BattlePanelView>.GetInstance().BattleBossUI.SetBossIcon(m_kMonsterVo.headicon);
            BroadcastUpdateArmor();
            isShowBossHp = true;
        }
    }
    /// <summary>
    /// 警告效果完成之后怪物激活
    /// </summary>
    public void ShowBossUP()
    {
        // Undoes the hidden state set in UpdateDataModel and hands the boss to the camera for its
        // entrance.
        isWaringEffectShowing = false;
        SetActive(true);
        Singleton<CameraManager.CameraMgr>.Instance.BossShowUp(this);
        ShowBornEffect();
    }

    protected override void UpdateHP(float fixVal, float percentVal, int type = 0, EntityBase caster = null)
    {
        base.UpdateHP(fixVal, percentVal, type, caster);
        if (isBoss)
        {
            ShowBossHp(m_AttrFinal[(int)Proto_obj_attr.obj_attr_hp]);
        }
    }
    protected override void BroadcastUpdateArmor()
    {
        base.BroadcastUpdateArmor();
        if (m_isBoss)
        {
            var final = m_AttrFinal[(int)Proto_obj_attr.obj_attr_curShiedVal];
            var pure = m_AttrFinal[(int)Proto_obj_attr.obj_attr_shieldVal];
            // When the current shield is used up, the boss status set in UpdateDataModel is
            // cleared.
            if (final <= 0)
            {
                SetETBStatus(NEW_ENTITY_STATUS.NES_NONE);
            }
            // Sends the current and initial shield values to listeners.
            Engine.GameDispatcher.Dispatch(Engine.CSharpGameEvent.C2C_UPDATA_BOSS_ARMOR, final, pure);
        }
    }
    public override void ShowBossHp(float final)
    {
        // Uses max HP and bloodNum from the config rather than from the attributes.
        Singleton<BattlePanelView>.GetInstance().BattleBossUI.SetBossHp((int)final, m_kMonsterVo.maxhp, m_kMonsterVo.bloodNum);
    }
    public override void SetAttibute(int attrId, float val)
    {
        base.SetAttibute(attrId, val);
        if (isBoss && attrId == (int)Proto_obj_attr.obj_attr_hp)
        {
            ShowBossHp(m_AttrFinal[(int)Proto_obj_attr.obj_attr_hp]);
        }
    }

    public override void Release(bool bCache = true)
    {
        base.Release(bCache);
        isShowBossHp = false;
        // The panel is hidden only for bosses; clearing the flag lets the next life show it again.
        if (isBoss)
        {
            Singleton<BattlePanelView>.GetInstance().BattleBossUI.SetActive(false);
        }
    }
    public override void GetDefaultSkillInfo(out int skillId, out int skillLv, out float range)
    {
        AIMemory aiMemory = GetAIMemory();
        // Without AI memory the fallback is skill 0, level 0 and range 1.
        if (null == aiMemory)
        {
            skillId = 0;
            skillLv = 0;
            range = 1.0f;
        }
        else if (null != aiMemory.master)
        {
            // A monster with a master uses the master's default skill.
            aiMemory.master.GetDefaultSkillInfo(out skillId, out skillLv, out range);
        }
        else
        {
            var skillEnumerator = aiMemory.availableSkillDic.GetEnumerator();
            // Takes the first entry the enumerator yields; an empty dictionary gives key 0, which
            // leads to range 1.
            KeyValuePair<int, int> valuePair = skillEnumerator.MoveNext() ? skillEnumerator.Current : default(KeyValuePair<int, int>);
            skillId = valuePair.Key;
            skillLv = valuePair.Value;
            if (skillId > 0)
            {
                range = DataEntry.skillsModel.GetSkillRange(skillId, skillLv);
            }
            else
            {
                range = 1.0f;
            }
        }
    }

    public override void AniDie(EntityBase killer = null, bool isDoDieAction = true)
    {
        UGUIHUDManager.GetInstance().RemoveHud(gameObject);
        // Removes the HUD, then always plays the death action.
        base.AniDie(killer, true);
    }

    public void MovingUpdate(float dt)
    {
        // Snaps the monster back onto the navmesh when it has left it.
        if (!IsOnNavmesh())
        {
            InitNavPos();
        }
        // Stops moving once the agent reports no distance left.
        if (m_kNavMeshAgent.remainingDistance == 0)
        {
            MoveStop(true);
        }
    }

    public float GetSkillHoldTime()
    {
        return m_kMonsterVo.skillholdtime;
    }
}
