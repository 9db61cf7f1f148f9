/*
 * Runs a placed mine on the side that owns the simulation. It polls for an enemy in a circle
 * around its born position, starts blinking when one is found, and after the configured delay
 * casts its skill once. It then either dies or returns to its normal look. OnUpdate drives the
 * timing and calls DoMine, which uses IsFindTarget and the shaders captured in OnResLoaded. Other
 * clients learn of the trigger through an hp value of 1, which SetAttibute handles.
 * UpdateDataModel must run before updates, because DoMine reads the config it stores.
 */
using UnityEngine;
using Buff;

/// <summary>
/// 地雷
/// </summary>
public class EntityMine : EntityBase
{
    const int m_MinRadius = 0;
    const int SYN_MINE_HP = 1;
    private MineVo m_MineVo;
    private float m_RecordTime;
    private bool m_isOver;
    private float m_TotalTime;
    private float m_tick = 0;
    private Shader m_shaderSpecRim;
    private Shader m_shaderDefault;
    public static EntityMine Creator(int gid)
    {
        return new EntityMine(gid);
    }
    /// <summary>
    /// Latched true once a target is seen; after that, IsFindTarget returns true without scanning
    /// again.
    /// </summary>
    bool m_isFind = false;
    /// <summary>
    /// Poll period for DoMine; it drops from 0.5 to 0.03 once a target is found, so the trigger
    /// delay is measured finely.
    /// </summary>
    float INTERVAL = 0.5f;
    bool isAppShader = false;
    public EntityMine(int gid)
    {
        m_gid = gid;
        m_entityType = (int)VoBase.ENTITY_TYPE.MINE;
    }

    public override void Reset(int gid)
    {
        base.Reset(gid);
        m_isFind = false;
        m_RecordTime = 0;
        m_TotalTime = 0;
        m_isOver = false;
        isAppShader = false;
        m_tick = 0;
    }
    public void UpdateDataModel(MineVo mineVo)
    {
        m_MineVo = mineVo;
        m_prefabId = mineVo.prefabId;
        m_protoId = mineVo.protoid;
        InitEntityAttrs((int)Proto_obj_attr.obj_attr_att, mineVo.attack, 0f);

        CreateDefaultModel();
        LoadRes();
    }
    public override void OnUpdate(float dt)
    {
        if (IsUnAvailable()) return;

        // Only the authoritative side runs detection and expiry: either there is no exact sync, or
        // the local role is the judge.
        if(!Scene.ExactSync || EntityMainRole.Instance.IsJudge)
        {
            m_tick += dt;

            m_TotalTime += dt;
            if (m_TotalTime >= INTERVAL)
            {
                DoMine(m_TotalTime);
                if (m_isFind) INTERVAL = 0.03f;
                m_TotalTime = 0;
            }

            // Lifetime counts from reset plus the trigger delay, so a mine with lifeTime 10 and
            // delay 2 dies after 12 seconds whether or not it fired.
            if (m_MineVo != null && m_tick > m_MineVo.lifeTime + m_MineVo.delay)
            {
                AniDie();
            }
        }
    }
    /// <summary>
    /// MS模式，己方玩家踩上地雷时表现
    /// </summary>
    public void PlayerMineEffect()
    {
        UpdateRenderShader(m_shaderSpecRim);
    }

    public override void SetAttibute(int attrId, float val)
    {
        // The authoritative side already set the shader in DoMine, so only non-judge clients in
        // exact-sync mode react to the hp value 1.
        if (EntityMainRole.Instance.IsJudge || !Scene.ExactSync) return;
        if (attrId == (int)Proto_obj_attr.obj_attr_hp && val == 1)
        {
            PlayerMineEffect();
        }
    }

    public override bool CanFindOut()
    {
        return false;
    }

    public override bool CanBeAttacked()
    {
        return false;
    }
    
    /// <summary>
    /// 地雷技能
    /// </summary>
    private void DoMine(float dt)
    {
        m_isFind = IsFindTarget();
        if (m_isFind)
        {
            if (!m_isOver)
            {
                // The elapsed time includes the poll in which the target was first seen; for
                // example, a delay of 1.0 is reached at that 0.5 plus about 17 polls of 0.03.
                m_RecordTime += dt;
                if (!isAppShader)
                {
                    UpdateRenderShader(m_shaderSpecRim);
                    BroadcastUpdateAttribute((int)Proto_obj_attr.obj_attr_hp, 1);
                    isAppShader = true;
                }
                if (m_RecordTime >= m_MineVo.delay)
                {
                    // Set before the skill so this detonation block runs only once per life.
                    m_isOver = true;
                    // 先更新一下技能CD，因为可能ai这一帧有技能要放了，不更新下放技能没cd
                    SkillCtrl.Update();
                    if (SkillCtrl.IsSkillCDCoolDown(m_MineVo.skillId))
                    {
                        UseSkill(m_MineVo.skillId, m_MineVo.skillLevel, camp);
                    }
                    // A value of 0 consumes the mine; any other value leaves it in place on its
                    // default shader until the lifetime expiry.
                    if (m_MineVo.disable == 0)
                    {
                        AniDie();
                        isAppShader = false;
                    }
                    else
                    {
                        UpdateRenderShader(m_shaderDefault);
                    }
                }
            }
        }
    }
    public override void AniDie(EntityBase killer = null, bool isDoDieAction = true)
    {
        // Always skips the death animation, whatever the caller passes.
        base.AniDie(killer, false);
    }
    public override void OnDieEnd(EntityBase killer = null, bool isDelay = true, uint delayTime = 200, bool isRelease = true)
    {
        base.OnDieEnd(killer, false, delayTime, isRelease);
    }
    public void UpdateRenderShader(Shader shader)
    {
        if (m_kRenderer != null && m_kRenderer.material != null)
            m_kRenderer.material.shader = shader;
    }
    public bool IsFindTarget()
    {
        // Scans from the born position, not the current one, from radius 0 out to the configured
        // scope, for the mine's camp.
        if (!m_isFind)
            return EntityManager.Instance.IsFindEntityInCircle(BornPos, m_MinRadius, m_MineVo.scope, camp);
        return true;
    }
    
    protected override bool CanUseSkill(Engine.SkillInfo skillInfo, bool checkCD = true)
    {
        if (IsSkillTypeDeny((int)Engine.ESKILLTYPE.ESKT_BASIS) || IsSkillTypeDeny(skillInfo.skillType))
        {
            return false;
        }
        else if (checkCD && !SkillCDCoolDown(skillInfo.id))
        {
            return false;
        }

        return true;
    }
    protected override void OnResLoaded()
    {
        m_ModMove.Init(this);
        m_kMyGameObject.name = Group + "#" + Index + "#" + prefabId + "#" + entityType + "#" + gid;
        m_kMyTransform = gameObject.transform;
        m_kMyGameObject.SetActiveExt(true);
        CheckRenndererShader();
        ReleaseDefaultModel();
        m_shaderSpecRim = Shaders.Find("Custom/Blinking");
        // Captured after loading so that UpdateRenderShader(m_shaderDefault) can restore the
        // model's own shader.
        if (m_kRenderer != null && m_kRenderer.material != null)
            m_shaderDefault = m_kRenderer.material.shader;
    }
    /// <summary>
    /// 释放时执行
    /// </summary>
    /// <param name="bCache">是否放入缓存池,true = 放入对象池，false = 直接销毁</param>
    public override void Release(bool bCache = true)
    {
        m_MineVo = null;
        base.Release(bCache);
    }
}
