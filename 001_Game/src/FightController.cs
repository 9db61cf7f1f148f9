/*
 * Singleton that makes the main role attack the nearest entity EntityManager finds, or a point 9
 * units ahead; Run toggles its TickManager registration.
 */
using UnityEngine;
using Battle;
using Game.UI;
using Engine;
using Role;

public class FightController : Singleton<FightController>,ITick
{
	private EntityMainRole m_kOwnEntity;
	public void Attack()
	{
		EntityBase target = EntityManager.Instance.FindNearestEntity(m_kOwnEntity);
		if (target != null) {
			m_kOwnEntity.Attack(target);
		} else {
			m_kOwnEntity.Attack(m_kOwnEntity.position + m_kOwnEntity.transform.forward * 9);
		}
	}

	public void OnTick(float dt)
	{

    }

	public void Run(bool isRun=true)
	{
		if (isRun) {
			// Attack reads this field, so Run(true) must come before Attack.
			m_kOwnEntity = EntityMainRole.Instance;
            TickManager.instance.AddTick(this);
		} else {
            TickManager.instance.RemoveTick(this);
		}
	}
}
