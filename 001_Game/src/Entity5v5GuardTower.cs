/*
 * Builds a 5v5 carrier guard tower from a config row fetched by id. Once its model has loaded, it
 * starts the configured AI and shows the HP bar. InitTowerAttrs scales max HP, HP, attack and
 * defence from the config base values by the enemy team's total level. When a tower of the base
 * type dies, the judging client tells the 5v5 battle scene that this camp's base is destroyed.
 * UpdateDataModel must run first, since most members read the row it stores and Release clears it.
 */
using UnityEngine;
using Engine;
using Newbie;
using AI;
using Buff;
using Module;


/// <summary>
/// 5V5的航母守卫
/// </summary>
public class Entity5v5GuardTower : EntityBase
{
    private Tower5v5GuardTowerVo _vo;
    
    public Entity5v5GuardTower(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.GUARD_TOWER;
    }

    public static EntityBase Creator(int gid)
    {
        return new Entity5v5GuardTower(gid);
    }
    
    public void UpdateDataModel(int id)
    {
        _vo = DataEntry.tower5v5Model.GetGuardTowerVo(id);
        m_protoId = _vo.protoId;
        m_prefabId = _vo.prefabId;
        CreateDefaultModel();
        LoadRes();
    }

    protected override void OnResLoaded()
    {
        base.OnResLoaded(); //调用父类的onResLoaded
        CreateAI();
        ShowHp(true);
    }
    
    private void CreateAI()
    {
        m_IsInAIStatus = true;
        AIBase ai = AIMgr.Instance.CreateAI(_vo.ai, _vo.GetAIParamList());
        PushAI(ai);
    }

    public void InitTowerAttrs(int enemyTotalLv)
    {
        BattleLevelVo battleLevelVo = DataEntry.roleModel.GetBattleLevelVo(enemyTotalLv);

        // An enemy level with no battle-level entry leaves the attributes untouched.
        if (battleLevelVo != null)
        {
            float newMaxHp = RoleAttrUtils.GetBattleLevelAttr(_vo.maxhp, _vo.maxhpFactor, battleLevelVo.carrierNumb, enemyTotalLv);
            // Current HP starts equal to the scaled maximum, so the tower spawns at full health.
            float newHp = newMaxHp;
            float newAtt = RoleAttrUtils.GetBattleLevelAttr(_vo.att, _vo.attFactor, battleLevelVo.carrierNumb, enemyTotalLv);
            float newGuard = RoleAttrUtils.GetBattleLevelAttr(_vo.def, _vo.defFactor, battleLevelVo.carrierNumb, enemyTotalLv);

            InitEntityAttrs((int)eAttributeType.MaxHP, newMaxHp, 0);
            InitEntityAttrs((int)eAttributeType.HP, newHp, 0);
            InitEntityAttrs((int)eAttributeType.ATT, newAtt, 0);
            InitEntityAttrs((int)eAttributeType.GUARD, newGuard, 0);
        }
    }

    /// <summary>
    /// 重写死亡时如果是基座塔则处理击毁基座
    /// </summary>
    /// <param name="killer"></param>
    /// <param name="isDoDieAction"></param>
    public override void AniDie(EntityBase killer = null, bool isDoDieAction = true)
    {
        base.AniDie(killer, isDoDieAction);
        
        // Only a tower whose config type is the base tower ends the base; other guard towers just
        // die.
        if ((int) eTower5v5Type.BaseTower == _vo.type)
        {
            if (EntityMainRole.Instance.IsJudge)
            {
                SceneBase scene = Scene;
                if (scene != null && (int)eSceneType.TOWER_5V5_BATTLE_TYPE == scene.SceneType)
                {
                    (scene as SceneTower5V5).DistoryBaseTower(camp);
                }
            }
        }
    }

    public override void Release(bool bCache = true)
    {
        _vo = null;
        base.Release(bCache);
    }

    public int towerType
    {
        get
        {
            // Returns 0 when no config row is set, for example after Release.
            return _vo != null ? _vo.type : 0;
        }
    }
}
