/*
 * Runs one pooled skill instance through its life. SkillManager hands out an object with its
 * SkillVo already set, and the caller sets the owner, the target and the CD callback before Active
 * or SyncActive starts it. A maintained skill (action != 0) adds its buff and the owner's skill
 * status, then is driven group by group through OnBegin, OnFire and OnEnd. An instant skill fires
 * group 0 at once. Ending the last group, or a break, deactivates the skill, may start its
 * cooldown according to cdType, and clears the target, the buff and the warning effect; Release
 * also drops the config and owner and returns the object to SkillManager's pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
/// <summary>
/// 技能基类
/// </summary>
public class SkillBase
{
    /// <summary>
    /// Receives the skill id, the skill slot and the cd length when a main-role skill with a slot
    /// above 0 starts cooling.
    /// </summary>
    public delegate void CD_TRIGGER( int skillId, int pos, float cd );

	//状态
	protected enum  SKILL_STATE
	{
		ACTIVE      = 1,        //激活状态
		DEACTIVE    = 2,        //失活状态
	}
    
    EntityBase      m_kOwer;                //技能持有者
	SkillVo		    m_kSkillVo;             //技能模板
    EntityBase      m_kTarget;              //目标(ntt的技能)
    Vector3?        m_vec3Target;           //目标(按技能的目标)

    bool            m_isSync;               //是否为同步技能

    IzCommonEffect	m_kWarnEffect;          //预警特效

    float           m_fBegin;               //开始时间(按技能)
    /// <summary>
    /// Time at which the cooldown ends; isCool turns true once Time.time reaches it.
    /// </summary>
    float           m_fTime;                //冷却时间(全局的)
    CD_TRIGGER      m_fnCdTrigger;          //cd回调
    int             m_iSkillPos;                //技能位置标记

    protected SKILL_STATE m_eState;              //技能状态

    public SkillBase()
    {
        // Set far in the past so isCool is true before any cooldown: at Time.time 5, 5 - (-100000)
        // is at least 0.
        m_fTime = -100000f;
        m_eState = SKILL_STATE.DEACTIVE;
	}

    public void Release( bool bCache = true )
	{
		// Clear must run while m_kSkillVo is still set, because RemoveBuff reads its actionBuff,
		// so calling Release with no config set throws.
		Clear();

        m_kSkillVo = null;
        m_kOwer = null;

        m_fTime = -100000f;

        m_iSkillPos = 0;
        m_fnCdTrigger = null;
		
		if(bCache)
		{
			// After Reclaim the next GetSkill can hand this object out again, so the caller must
			// drop its reference.
			SkillManager.Instance.Reclaim(this);
	    }
    }

    private void Clear()
    {
        m_isSync = false;
        m_kTarget = null;
        m_vec3Target = null;

        RemoveBuff();
        RemoveWarnEffect();
    }
	/// <summary>
	/// 技能中断
	/// </summary>
	public void BreakBySkill()
	{
		// Already inactive: return at once so the cooldown and the cleanup are not repeated.
		if(SKILL_STATE.DEACTIVE == m_eState)
			return;
			
		m_eState = SKILL_STATE.DEACTIVE;

        // Synced skills never start a local cooldown, and BeginCD itself does nothing while a
        // cooldown is still running.
        if(!m_isSync)
		    BeginCD();

        Clear();
	}
	
	/// <summary>
	/// 状态中断
	/// </summary>
	public void BreakByState ()
	{
		if(SKILL_STATE.DEACTIVE == m_eState)
			return;
			
		m_eState = SKILL_STATE.DEACTIVE;

        if (!m_isSync)
		    BeginCD();

        Clear();
    }
	
	/// <summary>
	/// 激活技能
	/// </summary>
	public void Active()
    {
        m_eState = SKILL_STATE.ACTIVE;
        // With m_isSync false, a break starts the cooldown and OnFire spawns trajectories.
        m_isSync = false;
        // cdType 1 starts cooling here at activation and cdType 2 starts cooling at the end of the
        // last group in OnEnd; any other value never starts a cooldown.
        m_fBegin = Time.time;

        //需要记录CD的技能，立刻记录CD
        if(1 == m_kSkillVo.cdType)
            BeginCD();

        //普通MainTain技能
        if (m_kSkillVo.action != 0)
        {
            // Maintained skill: the buff lasts until Clear removes it, which happens at the end of
            // the last group or on a break.
            AddBuff();

            m_kOwer.SetSkillStatus(m_kSkillVo.action);
        }
        //瞬发技能
        else
        {
            // Instant skill: group 0 fires now, and the state stays ACTIVE until OnEnd of the last
            // group or a break.
            OnFire(0);

        }
    }

    /// <summary>
    /// 同步技能
    /// </summary>
    public void SyncActive( float time)
    {
        m_eState = SKILL_STATE.ACTIVE;
        // Synced skills play effects, buff and status but skip the cooldown and trajectory
        // creation.
        m_isSync = true;

        //普通MainTain技能
        if (m_kSkillVo.action != 0)
        {
            AddBuff();

            m_kOwer.SetSkillStatus(m_kSkillVo.action);
        }
        //瞬发技能
        else
        {
            OnFire(0);
        }
    }

    

    private void BeginCD()
    {
        // A cooldown that is already running is not restarted or extended.
        if(!isCool)return;

        float fCur = Time.time;
        // The skill becomes ready half a frame early so it counts as cooled on the frame nearest
        // the end: at Time.time 10 with cd 5, m_fTime is 15 minus GameTools.HALF_TIME_PER_FRAME.
        m_fTime = fCur + m_kSkillVo.cd - GameTools.HALF_TIME_PER_FRAME;

        //普通技能和大招CD统一
        if (null != m_fnCdTrigger && m_iSkillPos > 0 && m_kOwer is EntityMainRole)
        {
            m_fnCdTrigger(m_kSkillVo.id, m_iSkillPos, m_kSkillVo.cd);
        }

    }

    /// <summary>
    /// 添加技能buff
    /// </summary>
    private void AddBuff()
    {
        if(m_kSkillVo.actionBuff != 0)
        {
            // CreateBuff may return null, and then nothing is added; RemoveBuff later removes the
            // buff by its id.
            Buff.BuffBase kBuff = Buff.BuffMgr.Instance.CreateBuff(m_kSkillVo.actionBuff, m_kOwer);
            if(null != kBuff)
            {
                Buff.BuffMgr.Instance.AddBuff(m_kOwer, kBuff, true);
            }
        }
    }

    private void RemoveBuff()
    {
        if(m_kSkillVo.actionBuff != 0)
        {
            Buff.BuffMgr.Instance.RemoveBuff(m_kOwer, m_kSkillVo.actionBuff, true);
        }
    }

	/// <summary>
	/// 技能开始
	/// </summary>
	public void OnBegin( int groupId )
	{
        if (SKILL_STATE.ACTIVE != m_eState)
            return;

        // Group ids out of range are ignored here, while OnEnd logs them.
        if (groupId >= m_kSkillVo.listGroup.Count)return;

        SkillGroupVo kGroup = m_kSkillVo.listGroup[groupId];

		CreateEffect(kGroup.listBegin);
	}

	/// <summary>
	/// 技能触发
	/// </summary>
	public void OnFire( int groupId )
    {
        if (SKILL_STATE.ACTIVE != m_eState)
            return;

        if (groupId >= m_kSkillVo.listGroup.Count)return;

        //去掉预警特效
        RemoveWarnEffect();

        // The warning effect is removed before this group's fire effects start.
        SkillGroupVo kGroup = m_kSkillVo.listGroup[groupId];

        //生成特效
        CreateEffect(kGroup.listFire);

        //影响生成子弹
        if (!m_isSync)
        {
            // Only the non-synced side creates trajectories, passing whichever target was set, the
            // entity or the position.
            m_kOwer.CreateTrajectory(m_kSkillVo, groupId, m_kTarget, m_vec3Target);
        }
    }

    void CreateEffect(List<SkillEffectVo> listEffect)
    {
        for (int i = 0; i < listEffect.Count; i++ )
        {
            SkillEffectVo kSkillEffect = listEffect[i];

            if(kSkillEffect.effectId > 0)
            {
                // Effects load asynchronously; the callback below places and plays an effect only
                // if loading succeeded and the skill still has an owner, because Release may have
                // set m_kOwer to null in the meantime.
                IzCommonEffect kEffect = IzCommonEffectManager.ms_kSig.CreateEffect((uint)kSkillEffect.effectId);
                IzCommonEffect.ON_LOAD_RES_FINISH kEvent = (IzCommonEffect kEff,bool bSucceed,object kArg)=>
                {
                    if(bSucceed && null != m_kOwer)
                    {
                        Transform kFollow = m_kOwer.GetSkillFireTrans(kSkillEffect.pointId);
                        
                        kEff.m_kTRS.parent              = kFollow;
                        kEff.m_kTRS.localPosition       = Vector3.zero;
                        // dirType 1 faces the owner's forward; any other value uses the attach
                        // point's forward.
                        kEff.m_kTRS.forward             = kSkillEffect.dirType == 1 ? m_kOwer.forward : kFollow.forward;

                        if(kSkillEffect.effectLifeTime > 0)
                        {
                            // A positive effectLifeTime gives the effect a fixed end time.
                            kEff.SetNotCacheEffectEndTime(kSkillEffect.effectLifeTime);
                        }
                        kEff.Play();
                    }
                };

                //警示特效，要记录起来
                if(kSkillEffect.tag == 1)
                {
                    // Tag 1 marks the warning effect; a later tag-1 entry in the same list
                    // replaces the stored reference.
                    m_kWarnEffect = kEffect;
                }
                kEffect.LoadResByType(kEvent);
            }

            if(null != kSkillEffect.soundName)
            {
                // Sounds play only for player owners: for the main role they play at the main
                // camera, and for other players at their own GameObject.
                EntityPlayer kEntity = m_kOwer as EntityPlayer;
                if(null != kEntity)
                {
                    if (kEntity is EntityMainRole)
                    {
                        SoundManager.Instance.PlaySound(kSkillEffect.soundName, 1, GameTools.mainCamera.gameObject);
                    }
                    else
                    {
                        SoundManager.Instance.PlaySound(kSkillEffect.soundName, 1, kEntity.gameObject);
                    }
                }
            }
        }
    }

    void RemoveWarnEffect()
    {
        if(null != m_kWarnEffect)
        {
            m_kWarnEffect.Stop();
            m_kWarnEffect.Release();
        }
        m_kWarnEffect = null;
    }

	public void OnUpdate (float dt)
	{
	}

	public void OnEnd (int  groupId )
	{
        if (SKILL_STATE.ACTIVE != m_eState)
            return;

        // Unlike OnBegin and OnFire, a missing group here is logged as a config error with the
        // skill id, the level and the group.
        if(groupId >= m_kSkillVo.listGroup.Count)
        {
            Logger.LogError(string.Format("【技能：{0}，{1}】配置没有Group：{2}！！！", m_kSkillVo.id, m_kSkillVo.lv, groupId));
            return;
        }

        SkillGroupVo kGroup = m_kSkillVo.listGroup[groupId];

        //生成特效
        CreateEffect(kGroup.listEnd);

        // Only the last group finishes the skill: with 3 groups, OnEnd(2) deactivates it, while
        // OnEnd(0) and OnEnd(1) only play end effects.
        bool isOver = (groupId == m_kSkillVo.listGroup.Count - 1);
        if (isOver)
        {
            m_eState = SKILL_STATE.DEACTIVE;

            //需要按技能结束后计算CD的技能，统计CD
            if(2 == m_kSkillVo.cdType)
                BeginCD();

            Clear();
        }
	}

    public void SetConfig(SkillVo kSkillVo)
    {
        m_kSkillVo = kSkillVo;
    }

    /// <summary>
    /// pos is the skill slot, and a pos of 0 keeps BeginCD from calling fn.
    /// </summary>
    public void SetCDTriggerCallBack(CD_TRIGGER fn, int pos)
    {
        m_fnCdTrigger = fn;
        m_iSkillPos = pos;
    }

    public void SetOwer(EntityBase kEntity)
    {
        m_kOwer = kEntity;
    }

    public void SetTarget(EntityBase kTarget)
    {
        m_kTarget = kTarget;
    }

    public void SetTarget(Vector3? vec3Target )
    {
        m_vec3Target = vec3Target;
    }

    //是否冷却完毕
    public bool isCool { get { return (Time.time - m_fTime) >= 0f; } }

    public bool isActive{ get { return SKILL_STATE.ACTIVE == m_eState; } }

    public int id { get { return m_kSkillVo.id; } }
    public int lv { get { return m_kSkillVo.lv; } }
    public int action { get { return m_kSkillVo.action; } }
    public float cd { get { return m_kSkillVo.cd; } }

    public int GetSkillType()
    {
        return m_kSkillVo.skillType;
    }
}
}
