/*
 * Adds combat behaviour shared by fighting entities. Attacking turns a role to face its target,
 * and facing works only on the ground plane. Skill fire points are found by name, first on the
 * weapon and then on the props proxy.
 */
using System;
using AI;
using ArpgDebug;
using Buff;
using Engine;
using Engine.Utility;
using GameLogic;
using NewbieGuide;
using UnityEngine;
using Object = UnityEngine.Object;

public class EntityCombat : EntityBase
{
	public EntityCombat()
	{
	}

	public override void Release(bool bCache = true)
	{
		base.Release(bCache);
	}

    public override void Attack(object objTarget)
    {
        base.Attack(objTarget);

        EntityBase target = objTarget as EntityBase;
		// Only entities whose type is ROLE turn to face the target; other combat entities attack
		// without rotating.
		if (target != null && entityType == (int)eEntityType.ROLE)
        {
            FaceTo(target.position);
        }
    }

    public override void FaceTo(Vector3 vec3TargetPos)
    {
        var dir = vec3TargetPos - position;
        dir.y = 0;
        dir.Normalize();
        // A target directly above or below gives a zero direction, so facing is left unchanged;
        // the auto-aim direction is cleared either way.
        if (dir != Vector3.zero)
        {
			m_kMyTransform.forward = dir;
        }
        m_autoAimDirection = Vector3.zero;
    }

    /// <summary>
    /// Scene对象帧更新
    /// </summary>
    /// <param name="dt"></param>
    public override void OnUpdate(float dt)
    {
        //如果已经销毁则不执行逻辑
        if (IsUnAvailable())
            return;

        base.OnUpdate(dt);
    }

    public override Transform GetSkillFireTrans(int id)
    {
        // Fire point 2 is looked up as FirePoint_2; when neither source has it, an error is logged
        // and null is returned.
        string transformName = string.Format("FirePoint_{0}", id);
        Transform refTransform = null;

        if (m_kWeaponTrans != null)
        {
            refTransform = m_kWeaponTrans.FindChild(transformName);
            if (refTransform != null)
            {
                return refTransform;
            }
        }

        if (m_kPropsProxy != null)
        {
            refTransform = m_kPropsProxy.Get<Transform>(transformName);
            if (refTransform != null)
            {
                return refTransform;
            }
        }

        Logger.LogError(string.Format("{0}找不到{1}", gameObject.name, transformName));
        return refTransform;
    }
}
