/*
 * Builds an NPC from its config: UpdateDataModel stores the NpcVo and starts loading the model.
 * Once loaded, the object goes on NPCLayer, shows its HP bar and is activated.
 */
using UnityEngine;
using Buff;

public class EntityNPC : EntityBase
{
    private NpcVo m_NpcVo;
    public static EntityBase Creator(int gid)
    {
        return new EntityNPC(gid);
    }
    public EntityNPC(int gid)
    {
        m_gid = gid;
        m_entityType = (int)VoBase.ENTITY_TYPE.NPC;
        BuffMgr.Instance.LoadObj(this);
    }
    public void UpdateDataModel(NpcVo npcVo)
    {
        m_NpcVo = npcVo;
        m_protoId = npcVo.protoid;
        m_prefabId = npcVo.prefabid;

        CreateDefaultModel();
        LoadRes();
    }

    protected override void OnResLoaded()
    {
        base.OnResLoaded();
        gameObject.layer = LayerMask.NameToLayer("NPCLayer");

        ShowHp(true);

        gameObject.SetActiveExt(true);
    }

    public NpcVo GetNPCVo()
    {
        return m_NpcVo;
    }
}
