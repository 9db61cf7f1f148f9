/*
 * Builds a 5v5 carrier-base building from a config row looked up by id, loads its model and shows
 * its HP bar once that model is ready. It reports itself as neither attackable nor findable.
 */
using UnityEngine;
using Engine;
using Newbie;
using AI;
using Buff;
using Module;


/// <summary>
/// 5V5的航母基座建筑
/// </summary>
public class Entity5v5CarrierTower : EntityBase
{
    private Tower5v5CarrierTowerVo _vo;

    public Entity5v5CarrierTower(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.CARRIER_TOWER;
    }

    public static EntityBase Creator(int gid)
    {
        return new Entity5v5CarrierTower(gid);
    }
    
    public void UpdateDataModel(int id)
    {
        _vo = DataEntry.tower5v5Model.GetCarrierTowerVo(id);
        m_protoId = _vo.protoId;
        m_prefabId = _vo.prefabId;
        CreateDefaultModel();
        LoadRes();
    }

    protected override void OnResLoaded()
    {
        base.OnResLoaded(); //调用父类的onResLoaded

        ShowHp(true);
    }

    public override bool CanBeAttacked()
    {
        return false;
    }
    
    public override bool CanFindOut()
    {
        return false;
    } 

    public override void Release(bool bCache = true)
    {
        _vo = null;
        base.Release(bCache);
    }

    /// <summary>
    /// Reads straight from the config row, so it throws if UpdateDataModel has not run yet or
    /// Release has already cleared the row.
    /// </summary>
    public int maxProgress
    {
        get
        {
            return _vo.maxProgress;
        }
    }
}
