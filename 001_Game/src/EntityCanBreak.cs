/*
 * Creates a breakable entity without a gid whose model comes from the effect path. With no config
 * it falls back to proto id 0 and prefab id 1000. Once loaded, it initialises movement and
 * attaches or reuses a ModAction owned by this entity.
 */
using Engine;
using UnityEngine;
using AI;
using ArpgDebug;

public class EntityCanBreak : EntityBase
{
    public static EntityCanBreak Creator() { return new EntityCanBreak(); }

	public EntityCanBreak()
    {
        m_entityType = (int)eEntityType.CANBREAK;
    }

	public void UpdateDataModel(CanBreakVo canBreakVo)
    {
        m_protoId = canBreakVo == null ? 0 : canBreakVo.protoid;
		m_prefabId = canBreakVo == null ? 1000 : canBreakVo.prefabId;
        CreateDefaultModel();
        LoadRes(null, URLConst.GetEffect(prefabId.ToString()));
    }

    protected override void OnResLoaded()
    {
		m_ModMove.Init(this);
		m_ModAction = gameObject.GetComponent<ModAction>();
		if (m_ModAction == null)
		{
			m_ModAction = gameObject.AddComponent<ModAction>();
		}
		m_ModAction.SetOwner(this);
    }

	public override bool CanFindOut()
	{
		return false;
	}
}
