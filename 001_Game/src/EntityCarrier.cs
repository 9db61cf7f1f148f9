/*
 * Places a guard carrier that an available player can board by entering its territory radius from
 * the config. In exact-sync scenes only the judging client runs the check, and it sends a boarding
 * message carrying the player, this carrier's gid and the config id. Otherwise the check runs
 * locally. The player is then put on the carrier and this entity dies without a die action.
 */
using UnityEngine;
using Engine;
using Newbie;
using AI;
using Buff;
using Module;


/// <summary>
/// 航母守卫. 当玩家进入占领范围后会变为载具
/// </summary>
public class EntityCarrier : EntityBase
{
    private CarrierVo _vo;

    public EntityCarrier(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.GUARD_CARRIER;
    }

    public static EntityBase Creator(int gid)
    {
        return new  EntityCarrier(gid);
    }
    
    public void UpdateDataModel(int id)
    {
        _vo = DataEntry.roleModel.GetCarrierVo(id);
        m_protoId = _vo.id;
        m_prefabId = _vo.modelId;
        CreateDefaultModel();
        LoadRes();
    }

    /// <summary>
    /// 检测是否能玩家进入范围
    /// </summary>
    public override void OnUpdate(float dt)
    {
        if (IsUnAvailable())
        {
            return;
        }

        //如果是联机模式，则只判断result，其他客户端同步影响
        if (Scene.ExactSync && !EntityMainRole.Instance.IsJudge)
        {
            return;
        }

        EntityPlayer player;
        if (TestTerritory(out player))
        {
            if (Scene.ExactSync)
            {
                Proto_C2S_Scene_On_carrier proto = new Proto_C2S_Scene_On_carrier();
                proto.roleId = player.gid;
                proto.carrierInfo.baseId = 0;
                proto.carrierInfo.carrierId = gid;
                proto.carrierInfo.protoId = _vo.id;
                // Force carries the boarding player's camp narrowed to sbyte.
                proto.carrierInfo.force = (sbyte)player.camp;
                NetSocketManager.Instance.SendMessage(proto);
            }
            
            // Boarding and death happen on the checking client in both sync modes, after any
            // message is sent.
            player.GetOnCarrier(true, _vo.id);
            AniDie();
        }
    }

    public override void AniDie(EntityBase killer = null, bool isDoDieAction = true)
    {
        base.AniDie(killer, false);
    }

    public override void OnDieEnd(EntityBase killer = null, bool isDelay = true, uint delayTime = 200, bool isRelease = true)
    {
        base.OnDieEnd(killer, false, delayTime, isRelease);
    }

    private bool TestTerritory(out EntityPlayer player)
    {
        // Searches around the carrier's current position with the configured range and hands back
        // the player found through the out parameter.
        return EntityManager.Instance.FindAvailPlayerInCarrierTerritory(position, _vo.range, out player);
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
