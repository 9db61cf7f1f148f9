/*
 * Places a non-attackable, non-findable area trigger whose model is loaded from the effect path
 * for its prefab id. Once loaded it moves to the SceneLayer, records the starting scale into
 * Scale, makes sure an AreaTrigger component is present and activates the object. Death ends
 * without the base delay.
 */
using UnityEngine;
using Engine;
using ArpgDebug;

public class EntityAreaTrigger : EntityBase
{
	public int TriggerType;
    public Vector3 Scale;//控制放大还是缩小范围

	private AreaTriggerVo m_vo;

	public static EntityAreaTrigger Creator(int gid) { return new EntityAreaTrigger(gid); }

	public EntityAreaTrigger(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.AREATRIGGER;
    }

	public void UpdateDataModel(AreaTriggerVo areaTriggerVo)
    {        
		m_vo = areaTriggerVo;
        m_protoId = areaTriggerVo.id;
        m_prefabId = areaTriggerVo.prefabId;
        CreateDefaultModel();
        LoadRes(null, URLConst.GetEffect(prefabId.ToString()));
    }

	public override bool CanFindOut()
	{
		return false;
	}

	public override bool CanBeAttacked()
	{
		return false;
	}

	public Vector3 GetScale()
	{
		return m_kMyTransform.localScale;
	}

    protected override void OnResLoaded()
    {
		base.OnResLoaded();
        gameObject.layer = LayerMask.NameToLayer("SceneLayer");

        // Vector3 is a struct, so this keeps a copy of the loaded scale that later transform
        // changes do not alter.
        Scale = new Vector3(m_kMyTransform.localScale.x, m_kMyTransform.localScale.y, m_kMyTransform.localScale.z);
        
        AreaTrigger refComponent = gameObject.GetComponent<AreaTrigger>();

		if (refComponent == null)
		{
			refComponent = gameObject.AddComponent<AreaTrigger>();
		}

        gameObject.SetActiveExt(true);
    }

	public AreaTriggerVo areaTriggerVo
	{
		get { return m_vo; }
	}

	public override void OnDieEnd(EntityBase killer = null, bool isDelay = true, uint delayTime = 200, bool isRelease = true)
	{
		// Passes false for isDelay whatever the caller asked for.
		base.OnDieEnd(killer, false, delayTime, isRelease);
	}
}
