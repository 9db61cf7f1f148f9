/*
 * Places a teleport door whose model comes from the effect path for its prefab id. Once loaded, it
 * goes to the SceneLayer and turns its box collider into a 1 by 2 by 1 trigger centred 1.3 up. It
 * then attaches or reuses a DoorTrigger carrying the door's proto id.
 */
using UnityEngine;
using Engine;
using ArpgDebug;

public class EntityDoor : EntityBase
{
    protected DoorTrigger m_kDT;  //传送门功能
    protected DoorVo m_kDoorVo;

    public static EntityDoor Creator(int gid) { return new EntityDoor(gid); }

	public EntityDoor(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.DOOR;
    }

	public void UpdateDataModel(DoorVo doorVo)
    {
        m_kDoorVo = doorVo;
        m_protoId = doorVo.protoid;
        m_prefabId = doorVo.prefabid;
        CreateDefaultModel();
        LoadRes(null, URLConst.GetEffect(prefabId.ToString()));
    }

    protected override void OnResLoaded()
    {
		base.OnResLoaded();
        gameObject.layer = LayerMask.NameToLayer("SceneLayer");

        gameObject.SetActiveExt(true);

        // The loaded model must already carry a BoxCollider, because this code does not add one.
        BoxCollider refCollider = gameObject.GetComponent<BoxCollider>();
        refCollider.isTrigger = true;

        refCollider.center = new Vector3(0.0f, 1.3f, 0.0f);
        refCollider.size = new Vector3(1.0f, 2.0f, 1.0f);

		m_kDT = gameObject.GetComponent<DoorTrigger>();

		if (m_kDT == null)
		{
			m_kDT = gameObject.AddComponent<DoorTrigger>();
		}

        if (m_kDoorVo != null)
            m_kDT.doorId = m_kDoorVo.protoid;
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
