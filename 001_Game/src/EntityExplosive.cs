/*
 * Places an explosive that counts hits. Once the configured hit count is reached, it starts a
 * delay and may apply a buff, then casts its skill, removes the buff and dies. Hits are counted
 * only offline or on the judging client in exact-sync scenes. HP never changes here, so isHpZero
 * stays false and death is tracked by its own flag. Reset clears that flag, the hit count and the
 * timer for reuse.
 */
using UnityEngine;
using Engine;
using Newbie;
using AI;
using Buff;
using Module;


public class EntityExplosive : EntityBase
{
    private ExplosiveVo dataVo;

    private int m_iHitCount = 0;
    private int m_iMaxiumHit;

    private int m_iSkillId;

    private bool m_bDieWithSkillRelease = true;

    private int m_iSkillLv = 1;

    private float m_fExplodeDelay;
    private int m_iBuffId = 0;
    private bool m_bDead = false;

    private Transform fragmentParent;

    private int ONLY_FOR_EFFECT_SYNC = 0;

    private Renderer[] m_kRenderers;
    private Material m_kBodyMaterial;

    private bool m_bIsAboutToExplode = false;
    private float m_fExplodeStartDelayTime = 0f;

    public EntityExplosive(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.EXPLOSIVE;

        // Registers the entity with the buff manager at construction, before any buff the
        // countdown may add.
        Buff.BuffMgr.Instance.LoadObj(this);
    }

    /// <summary>
    /// 通用建筑实体创建器（调用该方法创建建筑实体）
    /// </summary>
    /// <param name="gid">唯一id</param>  
    public static EntityBase Creator(int gid) { return new EntityExplosive(gid); }

    /// <summary>
    /// 更新数据模型
    /// </summary> 
    public void UpdateDataModel(ExplosiveVo vo)
    {
        dataVo = vo;

        m_protoId = vo.protoId;

        m_iMaxiumHit = vo.maxiumHit;

        m_iSkillId = vo.skillId;
        m_iSkillLv = vo.skillLv;

        m_iBuffId = vo.buffId;

        m_fExplodeDelay = vo.delay;

        m_prefabId = vo.prefabId;

        // Marks the entity as attackable; Reset sets this status back to 0.
        SetETBStatus((int)ETBTYPE.STA_CANBEATTACKED);

        CreateDefaultModel();
        LoadRes();
    }

    /// <summary>
    /// 模型异步加载后回调
    /// </summary>
    protected override void OnResLoaded()
    {
		base.OnResLoaded();

        // Requires the props proxy to hold a child named Body.
        fragmentParent = m_kPropsProxy.GetGameObject("Body").transform.parent;
        m_kBodyMaterial = m_kPropsProxy.GetGameObject("Body").renderer.material;

        // Fragments are all renderers under the Body object's parent, inactive ones included, and
        // UpdateMaterial gives each of them the body material.
        m_kRenderers = fragmentParent.GetComponentsInChildren<Renderer>(true);

    }

    private void UpdateMaterial()
    {
        if (fragmentParent == null) return;

        for (int i = 0; i < m_kRenderers.Length; i++)
        {

            m_kRenderers[i].material = m_kBodyMaterial;
        }
    }

    /// <summary>
    /// Any attribute write only reapplies the body material to every fragment renderer; the id and
    /// value are not used.
    /// </summary>
    public override void SetAttibute(int attrId, float val)
    {
        UpdateMaterial();
    }

    /// <summary>
    /// 实体帧更新
    /// </summary>
    /// <param name="dt">与上一帧的时间间隔</param>
    public override void OnUpdate(float dt)
    {
        base.OnUpdate(dt);

        if (m_bIsAboutToExplode)
        {
            // With a delay of 1.5 seconds and the triggering hit at 20.0, the skill fires on the
            // first update at or after 21.5.
            if (Time.time - m_fExplodeStartDelayTime >= m_fExplodeDelay)
            {
                SkillCtrl.Update();
                UseSkill(m_iSkillId, m_iSkillLv, camp);

                if (m_iBuffId != 0)
                {
                    Buff.BuffMgr.Instance.RemoveBuff(this, m_iBuffId);
                    UpdateMaterial();
                    BroadcastUpdateAttribute((int)eAttributeType.MotionSpeed,ONLY_FOR_EFFECT_SYNC);
                }


                // Clearing the pending flag stops the cast from repeating on later updates.
                m_bIsAboutToExplode = false;

                m_bDead = true;
                AniDie();
            }
        }
    }


    public override void AniDie(EntityBase killer = null, bool isDoDieAction = true)
    {
        base.AniDie(killer, false);
    }

    protected override void UpdateHP(float fixVal, float percentVal, int type = 0, EntityBase caster = null)
    {
		// 单机模式，或者是带裁判模式的联机
		if (!Scene.ExactSync || EntityMainRole.Instance.IsJudge)
		{
			// Hits during the countdown are not counted.
			if (m_bIsAboutToExplode == false)
			{
				m_iHitCount++;

				// With a maximum of 3, the third hit starts the countdown; a maximum of 0 or less
				// starts it on the first hit.
				if (m_iHitCount >= m_iMaxiumHit)
				{
					m_fExplodeStartDelayTime = Time.time;

					m_bIsAboutToExplode = true;

					if (m_iBuffId != 0)
					{
						BuffBase buff = Buff.BuffMgr.Instance.CreateBuff(m_iBuffId, null);
                        Buff.BuffMgr.Instance.AddBuff(this, buff);
						UpdateMaterial();
                        BroadcastUpdateAttribute((int)eAttributeType.MotionSpeed, ONLY_FOR_EFFECT_SYNC);
					}
				}
			}
		}
    }

    /// <summary>
    /// 重置
    /// </summary>
    public override void Reset(int gid)
    {
        base.Reset(gid);

        SetETBStatus(0);
        m_iHitCount = 0;

        m_bIsAboutToExplode = false;
        m_fExplodeStartDelayTime = 0f;

        m_bDead = false;
    }

    public override bool isDead
    {
        get { return m_bDead; }
    }

    public override bool isHpZero
    {
        get { return false; }
    }

    public override bool CanFindOut()
    {
        // The explosive is findable only when the config's aiLock equals 1, and it is never
        // findable before a config is set.
        return dataVo != null ? dataVo.aiLock == 1 : false;
    }

    public override void Release(bool bCache = true)
    {
        base.Release(bCache);
    }

}
