/*
 * Runs a skill caster with no loaded model. UpdateDataModel stores the config, sets attack, looks
 * up the skill and creates a bare, named GameObject. Each update ticks the skill controller and
 * casts the configured skill at the configured level for its own camp whenever its cooldown
 * allows. Release tears the entity down itself without calling the base class, and a repeat call
 * returns at once.
 */
using System; 
using ArpgDebug;
using Engine;
using UnityEngine;

public class EntityAuthority : EntityBase
{
	private AuthorityVo m_AuthorityVo;
	private SkillInfo m_skillInfo;

	public static EntityAuthority Creator(int gid) { return new EntityAuthority(gid); }

	public EntityAuthority(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.AUTHORITY;
    }

	public override void OnUpdate(float dt)
	{
        if (IsUnAvailable())
            return;
		SkillCtrl.Update();
		if (SkillCtrl.IsSkillCDCoolDown(m_AuthorityVo.skillId))
		{
			UseSkill(m_AuthorityVo.skillId, m_AuthorityVo.skillLevel, camp);
		}
	}

	public void UpdateDataModel(AuthorityVo aVo)
	{
		m_AuthorityVo = aVo;
		m_protoId = aVo.protoid;
		m_prefabId = aVo.prefabId;
		InitEntityAttrs((int)eAttributeType.ATT,aVo.attack,0);
		m_skillInfo = DataEntry.skillsModel.GetSkillInfo(aVo.skillId);
		m_kMyGameObject = new GameObject();
		// The name joins group, index, prefab id, entity type and gid with '#', for example
		// 2#5#1000#7#42.
		m_kMyGameObject.name = Group + "#" + Index + "#" + prefabId + "#" + entityType + "#" + gid;
		m_kMyTransform = gameObject.transform;
	}

	protected override void OnResLoaded()
	{
	}

	public Vector3 position
	{
		get { return m_bornPos; }
	}

	public override bool CanFindOut()
	{
		return false;
	}

	public override bool CanBeAttacked()
	{
		return false;
	}

	public override void Release(bool bCache = true)
	{
		if (m_isReleased)
		{
			return;
		}
		m_isReleased = true;

		// Reclaiming into the entity manager happens only when caching is requested; the
		// GameObject is destroyed either way.
		if (bCache) EntityManager.Instance.Reclaim(this);

		if (gameObject != null)
		{
			EntityManager.Instance.RemoveEntityGameObject(gameObject);
			GameObjectExt.Destroy(gameObject);
		}

		m_kRenderer = null;
		m_kMyGameObject = null;
		m_kAnimatorWrap = null;
		m_kMyTransform = null;
		m_kMyCollider = null;
		m_AIStack = null;
		m_IsInAIStatus = false;
		m_AIMemory = null;
		m_kWeaponTrans = null;
		m_kLaserScopeTrans = null;
		m_defaultBodyShader = null;
		m_defaultHeadShader = null;
	}
}
