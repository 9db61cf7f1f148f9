/*
 * Places a block that cannot be attacked or found, with its model loaded from the effect path for
 * its prefab id. Once loaded, it moves to the Default layer, copies its local scale into Scale and
 * makes its collider solid rather than a trigger, if a collider exists.
 */
using UnityEngine;
using Engine;
using ArpgDebug;

public class EntityBlock : EntityBase
{
    public Vector3 Scale;

    public static EntityBlock Creator(int gid) { return new EntityBlock(gid); }

	public EntityBlock(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.BLOCK;
    }

	public void UpdateDataModel(BlockVo blockVo)
    {
        m_protoId = blockVo.id;
        m_prefabId = blockVo.prefabId;
        CreateDefaultModel();
        LoadRes(null, URLConst.GetEffect(prefabId.ToString()));
		m_kMyCollider.isTrigger = false;
	}

    protected override void OnResLoaded()
    {
		base.OnResLoaded();

        Scale = new Vector3(m_kMyTransform.localScale.x, m_kMyTransform.localScale.y, m_kMyTransform.localScale.z);
		gameObject.layer = LayerMask.NameToLayer("Default");
		if (m_kMyCollider != null)
		{
			m_kMyCollider.isTrigger = false;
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
}
