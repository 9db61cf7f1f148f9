/*
 * Runs a pickup on the side that owns the simulation. About every 0.066 seconds it checks for the
 * first player inside its radius, applies every configured buff to that player and then dies. It
 * also dies once its alive time runs out. UpdateDataModel stores the config and starts the timer,
 * and Reset restarts the timer for pooled reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using Buff;

/// <summary>
/// 可拾取Buff包
/// </summary>
public class EntityPickableBuff : EntityBase
{
    PickableBuffVo data;

    //被拾取触发范围
    float m_fRadius;

    float m_fAliveTime;

    /// <summary>
    /// Time.time when the pickup became active; alive time is counted from here.
    /// </summary>
    float m_fActiveTime = 0;

    List<int> m_iBuffId;

    float m_fScanInterval = 0.066f;
    float m_fLastScanTime = 0;

    bool m_bIsDead = false;

    bool m_bIsActive = false;

    public EntityPickableBuff(int gid)
    {
        m_gid = gid;
        m_entityType = (int)VoBase.ENTITY_TYPE.PICKABLE_BUFF;
    }

    public static EntityBase Creator(int gid)
    {
        return new EntityPickableBuff(gid);
    }

    public override void OnUpdate(float dt)
    {
        if (!Scene.ExactSync || EntityMainRole.Instance.IsJudge)
        {
            // m_bIsDead stops further scans, so the buffs are granted only once.
            if (Time.time - m_fLastScanTime > m_fScanInterval && !m_bIsDead)
            {
                m_fLastScanTime = Time.time;
                EntityBase target = EntityManager.Instance.FindFirstPlayerStepIntoCircle(position, m_fRadius);
                if(null != target)
                {
                    for (int i = 0; i < m_iBuffId.Count; i++)
                    {
                        BuffBase b = BuffMgr.Instance.CreateBuff(m_iBuffId[i]);
                        // Buff ids that create no buff are skipped.
                        if (b != null)
                            BuffMgr.Instance.AddBuff(target, b, true);
                    }
                    m_bIsDead = true;
                    AniDie();
                }
            }

            // An alive time of 0 or less never expires; with 10, the pickup dies once Time.time is
            // more than 10 past activation.
            if(m_fAliveTime > 0 && Time.time - m_fActiveTime > m_fAliveTime && !m_bIsDead)
            {
                m_bIsDead = true;
                AniDie();
            }
        }
    }

    /// <summary>
    /// 加了个并不是真和死亡有关，只是不触发时加到战场上来做特效运行用的而已
    /// </summary>
    /// <param name="isDoDieAction"></param>
    public override void AniDie(EntityBase killer = null, bool isDoDieAction = true)
    {
        base.AniDie(killer, false);
    }

    public override void OnDieEnd(EntityBase killer = null, bool isDelay = true, uint delayTime = 200, bool isRelease = true)
    {
        // The death ends immediately, with no delay.
        base.OnDieEnd(killer, false, delayTime, isRelease);
    }

    public void UpdateDataModel(PickableBuffVo vo)
    {
        data = vo;
        m_prefabId = vo.prefabId;
        m_iBuffId = vo.buffIds;
        m_fAliveTime = vo.aliveTime;
        m_fRadius = vo.radius;
        m_fActiveTime = Time.time;
        CreateDefaultModel();
        LoadRes();
    }
    public override void Reset(int gid)
    {
        base.Reset(gid);
        m_fActiveTime = Time.time;
        m_bIsDead = false;
    }
    public override bool CanBeAttacked()
    {
        return false;
    }
    public override bool CanFindOut()
    {
        return false;
    }

}
