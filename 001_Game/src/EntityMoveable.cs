/*
 * A movable combat entity that attaches a NavMeshAgent to its loaded object and updates a
 * BuffStatusEffect helper alongside the base update. The agent gets near-instant acceleration and
 * turning, the current move speed, walkable mask 1 and no obstacle avoidance. The buff show and
 * hide results change the status-effect flags only when the helper reports success.
 */
using System;
using UnityEngine;

public class EntityMoveable : EntityCombat
{
    public EntityMoveable()
    {
        // The path and the buff helper are created here, so they exist before OnResLoaded or
        // OnUpdate use them.
        m_tmpPath = new NavMeshPath();
        m_kBuffStatusEffect = new BuffStatusEffect(this);
    }

    public override void OnUpdate(float dt)
    {
        base.OnUpdate(dt);

        m_kBuffStatusEffect.OnUpdate(dt);
    }

    protected override void OnResLoaded()
    {
        base.OnResLoaded();

        // An agent already on the loaded object is reused; otherwise a new one is added.
        m_kNavMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        if (m_kNavMeshAgent == null)
        {
            m_kNavMeshAgent = gameObject.AddComponent<NavMeshAgent>();
        }
        m_kNavMeshAgent.acceleration = 999f;//加速度
        m_kNavMeshAgent.angularSpeed = 999f;
        m_kNavMeshAgent.updatePosition = true;
        m_kNavMeshAgent.speed = m_moveSpeed;
        m_kNavMeshAgent.walkableMask = 1;
        m_kNavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

        if (!m_kNavMeshAgent.enabled) m_kNavMeshAgent.enabled = true;

        m_kBuffStatusEffect.LoadFootEffect("FootEffect");
    }

    public override void Release(bool bCache = true)
    {
        base.Release(bCache);
        m_kBuffStatusEffect.Release(true);
    }

    public override void ShowBuffStatusEffect(string buffId = null)
    {
        bool ret = m_kBuffStatusEffect.ShowEffect(buffId);
        if (ret)
        {
            int buffEffectId = 0;
            // The flag becomes true only if buffId parses as an integer: "1203" gives true, while
            // null or "abc" gives false.
            showBuffStatusEffect = Int32.TryParse(buffId, out buffEffectId);
        }
    }

    public override void HideBuffStatusEffect(string buffId = null, bool hideFoot = true)
    {
        bool ret = m_kBuffStatusEffect.HideEffect(buffId, hideFoot);
        if(ret)
        {
            showBuffStatusEffect = false;
            // The foot effect stays marked as shown when hideFoot is false.
            showBuffFootStatusEffect = !hideFoot;
        }
    }

    public override Vector3 localPosition
    {
        set
        {
            if (m_kNavMeshAgent == null)
            {
                base.localPosition = value;
            }
            else
            {
                base.localPosition = value;
            }
        }
    }

    protected Vector3 m_tmpTargetPos;
    protected NavMeshPath m_tmpPath;

    protected BuffStatusEffect m_kBuffStatusEffect;
}
