/*
 * Keeps a pool of game entities by type and tracks which ones are live, and runs spatial and camp
 * queries over them. CreateEntity either reuses a pooled instance or builds one through the
 * creator registered for its type, then parks it in a pending-add map. Each OnTick updates the
 * live entities, moves queued reclaims back into their pools, and only then promotes pending adds
 * to live. It ends by ticking the buff, sprint and skill subsystems. A separate
 * GameObject-to-entity map, filled through SetEntityGameObject, backs the index, group, proto-id
 * and raycast lookups, while the range queries scan the live map and compare squared XZ distances.
 */
using System;
using System.Collections.Generic;
using Engine;
using UnityEngine;

/// <summary>
/// Only ticks while registered with TickManager through Run(true); OnTick is the single place where
/// deferred adds and reclaims take effect.
/// </summary>
public class EntityManager : Engine.ITick
{
    private const float MAX_DIS = 5f;

    //获得一个Entity
    public delegate EntityBase ENTITY_CREATOR(int gid);
    /// <summary>
    /// Keyed by the int value of EntityType; CreateEntity only calls these when the pool for that
    /// type is empty.
    /// </summary>
    Dictionary<int, ENTITY_CREATOR> m_dicEntityCreator;     //EntityBase GUID
    /// <summary>
    /// Array slot i holds the idle entities of EntityType i, used as a stack so the most recently
    /// reclaimed instance is reused first; pooled entities are in neither the live nor the
    /// pending-add map.
    /// </summary>
    List<EntityBase>[] m_dicEntityCache;  //存放EntityBase缓冲池，以免每次都要new
    /// <summary>
    /// Keyed by gid; only entities in this map get OnUpdate, and every spatial query except the ray
    /// and GameObject lookups scans only this map.
    /// </summary>
    Dictionary<int, EntityBase> m_dicEntityUpdate;      //正在Update的EntityBase
    /// <summary>
    /// Filled only by SetEntityGameObject and emptied by RemoveEntityGameObject, ReleaseAll and
    /// Destruct; reclaiming an entity does not remove it here.
    /// </summary>
    Dictionary<GameObject, EntityBase> m_dicEntityGO;       //游戏GameObject EntityBase
    /// <summary>
    /// Drained in OnTick after the update pass, so an entity reclaimed during its own update still
    /// finishes that frame's iteration.
    /// </summary>
    private List<EntityBase> m_delEntityList;               //即将删除的Entitys
    /// <summary>
    /// Keyed by gid; a second entity with a gid already waiting here is not stored, and GetEntity
    /// still finds entities that are waiting here.
    /// </summary>
    private Dictionary<int, EntityBase> m_addEntityMap;     //即将新增Entity
    /// <summary>
    /// One shared list instance, cleared and refilled on each call to GetEntityListByType.
    /// </summary>
    List<EntityBase> m_EntityTypeList;      //找到的特定类型的EntityBase

    static EntityManager instance;
    /// <summary>
    /// Lazily created on first access and then kept for the lifetime of the program.
    /// </summary>
    public static EntityManager Instance
    {
        get
        {
            if (instance == null)
                instance = new EntityManager();
            return instance;
        }
    }

    public static EntityManager GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Builds all containers before registering creators, because RegsiterAllCreator writes into
    /// the creator map and the cache array.
    /// </summary>
    public EntityManager()
    {
        // The array length comes from EntityType.MAX, so a type value must be below MAX to have a
        // pool slot.
        m_dicEntityCache = new List<EntityBase>[(int)EntityType.MAX];
        m_dicEntityCreator = new Dictionary<int, ENTITY_CREATOR>();
        m_dicEntityUpdate = new Dictionary<int, EntityBase>();
        m_dicEntityGO = new Dictionary<GameObject, EntityBase>();
        m_EntityTypeList = new List<EntityBase>();
        m_delEntityList = new List<EntityBase>();
        m_addEntityMap = new Dictionary<int, EntityBase>();
        RegsiterAllCreator();       //注册所有的EntityBase
    }

    /// <summary>
    /// Pairs each EntityType with its creator and pre-builds that type's pool; the numbers passed
    /// to the lists are only initial capacities, not limits.
    /// </summary>
    public void RegsiterAllCreator()
    {
        m_dicEntityCreator[(int)EntityType.MainRole] = EntityMainRole.Creator;
        m_dicEntityCreator[(int)EntityType.Player] = EntityPlayer.Creator;
        m_dicEntityCreator[(int)EntityType.Monster] = EntityMonster.Creator;
        m_dicEntityCreator[(int)EntityType.NPC] = EntityNPC.Creator;
        m_dicEntityCreator[(int)EntityType.Collect] = EntityCollect.Creator;
        m_dicEntityCreator[(int)EntityType.Door] = EntityDoor.Creator;
        m_dicEntityCreator[(int)EntityType.Block] = EntityBlock.Creator;
        m_dicEntityCreator[(int)EntityType.AreaTrigger] = EntityAreaTrigger.Creator;
        m_dicEntityCreator[(int)EntityType.Sign] = EntitySign.Creator;
        m_dicEntityCreator[(int)EntityType.NaviStone] = EntityNavi.Creator;
        m_dicEntityCreator[(int)EntityType.ExploreNavi] = EntityMine.Creator;
        m_dicEntityCreator[(int)EntityType.InsurgentAuthorityNPC] = EntityAuthority.Creator;
        m_dicEntityCreator[(int)EntityType.FlagTower] = EntityFlagTower.Creator;
        m_dicEntityCreator[(int)EntityType.SkillSummon] = EntitySkillSummon.Creator;
        m_dicEntityCreator[(int)EntityType.Sys] = EntitySys.Creator;
        m_dicEntityCreator[(int)EntityType.Explosive] = EntityExplosive.Creator;
        m_dicEntityCreator[(int)EntityType.ConstantTrap] = EntityConstantTrap.Creator;
        m_dicEntityCreator[(int)EntityType.PickableBuff] = EntityPickableBuff.Creator;
        m_dicEntityCreator[(int)EntityType.CameraTrigger] = EntityCameraTrigger.Creator;
        m_dicEntityCreator[(int)EntityType.RobotPlayer] = EntityRobotPlayer.Creator;
        m_dicEntityCreator[(int)EntityType.Robot5v5Player] = EntityRobotPlayer5V5.Creator;
        m_dicEntityCreator[(int)EntityType.Carrier] = EntityCarrier.Creator;
        m_dicEntityCreator[(int)EntityType.CarrierTower]= Entity5v5CarrierTower.Creator;
        m_dicEntityCreator[(int)EntityType.GuardTower] = Entity5v5GuardTower.Creator;

        m_dicEntityCache[(int)EntityType.MainRole] = new List<EntityBase>(1);           //主角
        m_dicEntityCache[(int)EntityType.Player] = new List<EntityBase>();        //玩家
        m_dicEntityCache[(int)EntityType.Monster] = new List<EntityBase>();       //怪物
        m_dicEntityCache[(int)EntityType.NPC] = new List<EntityBase>();
        m_dicEntityCache[(int)EntityType.Collect] = new List<EntityBase>(4);    //采集物
        m_dicEntityCache[(int)EntityType.Door] = new List<EntityBase>(2);       //门
        m_dicEntityCache[(int)EntityType.Block] = new List<EntityBase>();       //障碍物
        m_dicEntityCache[(int)EntityType.AreaTrigger] = new List<EntityBase>();       //区域触发器
        m_dicEntityCache[(int)EntityType.Sign] = new List<EntityBase>(4);       //旗帜
        m_dicEntityCache[(int)EntityType.NaviStone] = new List<EntityBase>(4);  //镜像前哨站
        m_dicEntityCache[(int)EntityType.ExploreNavi] = new List<EntityBase>(); //探索前进点
        m_dicEntityCache[(int)EntityType.InsurgentAuthorityNPC] = new List<EntityBase>();//义军权限NPC
        m_dicEntityCache[(int)EntityType.FlagTower] = new List<EntityBase>();   //旗塔
        m_dicEntityCache[(int)EntityType.SkillSummon] = new List<EntityBase>(); //技能召唤
        m_dicEntityCache[(int)EntityType.Sys] = new List<EntityBase>();
        m_dicEntityCache[(int)EntityType.Explosive] = new List<EntityBase>();   //爆炸物
        m_dicEntityCache[(int)EntityType.ConstantTrap] = new List<EntityBase>();   //持续性陷阱
		m_dicEntityCache[(int)EntityType.PickableBuff] = new List<EntityBase>();
        m_dicEntityCache[(int)EntityType.CameraTrigger] = new List<EntityBase>();
        m_dicEntityCache[(int)EntityType.RobotPlayer] = new List<EntityBase>();
        m_dicEntityCache[(int)EntityType.Robot5v5Player] = new List<EntityBase>();
        m_dicEntityCache[(int)EntityType.Carrier] = new List<EntityBase>();
        m_dicEntityCache[(int)EntityType.CarrierTower] = new List<EntityBase>();
        m_dicEntityCache[(int)EntityType.GuardTower] = new List<EntityBase>();
    }

    //此函数只用来调试怪物
    public void KillAllButPlayers()
    {
        // Collects first and calls AniDie after enumeration ends, so anything AniDie does to
        // m_dicEntityGO cannot invalidate the running enumerator.
        var enumr = m_dicEntityGO.GetEnumerator();
        var DelS = new List<EntityBase>();
        while (enumr.MoveNext())
        {
            var curr = enumr.Current;
            // The is-test also spares any subclass of EntityPlayer; only entities registered in
            // the GameObject map are considered.
            if (curr.Value is EntityPlayer)
                continue;
            DelS.Add(curr.Value);
        }

        for (int i = 0; i < DelS.Count; i++)
            DelS[i].AniDie();

        DelS.Clear();
    }

    //此函数只用来调试怪物
    public void KillAllButSomething(params int[] types) {
        var DelS = new List<EntityBase>();
        var enumr = m_dicEntityGO.GetEnumerator();
        while (enumr.MoveNext())
        {
            var curr = enumr.Current;
            var entity = curr.Value;
            if (Array.IndexOf(types, entity.entityType) == -1)
                DelS.Add(entity);
        }

        for (int i = 0; i < DelS.Count; i++)
            DelS[i].Release();

        DelS.Clear();
    }

    //产生Entity
    public EntityBase CreateEntity(int uiEntityType, int gid = 0)
    {
        // A gid of 0 means the caller has no server id, so a locally generated GUID is used
        // instead.
        if (gid == 0)
        {
            gid = GameTools.GUID;
        }
        List<EntityBase> cache;
        // Out-of-range types are rejected before indexing, because the cache array has exactly MAX
        // slots.
        if (uiEntityType >= 0 && uiEntityType < (int)EntityType.MAX) //在类型范围内才有效
        {
            cache = m_dicEntityCache[uiEntityType];     //指定类型的缓冲池
            // Covers types that got no list in RegsiterAllCreator, so every valid type ends up
            // with a pool once it is requested.
            if (cache == null)
            {
                cache = new List<EntityBase>();
                m_dicEntityCache[uiEntityType] = cache;
            }
        }
        else
        {
            Logger.LogError("没有注册此类 " + uiEntityType);
            return null;
        }

        EntityBase entity = null;

        //缓冲池没有了，新new一个
        if (cache.Count <= 0)
        {
            ENTITY_CREATOR creator = null;
            m_dicEntityCreator.TryGetValue(uiEntityType, out creator);

            // Returns null when the type has a slot but no registered creator.
            if (creator == null)
            {
                Logger.LogError("没有注册此类 " + uiEntityType);
                return null;
            }
            entity = creator(gid);
        }
        else  //从缓冲池里面拿出来一个重复利用
        {
            // Takes the last element, so removal does not shift the list; Reset then gives the
            // reused object its new gid.
            entity = cache[cache.Count - 1];
            cache.RemoveAt(cache.Count - 1);
            entity.Reset(gid);
        }

        // If an entity with the same gid is already pending, this one is not queued but is still
        // returned.
        this.AddWillAddEntity(entity);

        return entity;
    }

    /// <summary>
    /// Promotes all pending entities at once without waiting for a tick; it does not process the
    /// reclaim queue.
    /// </summary>
    public void SceneInit()
    {
        if (m_addEntityMap.Count > 0)
        {
            var enumr = m_addEntityMap.GetEnumerator();
            while (enumr.MoveNext())
            {
                var curr = enumr.Current;
                this.RealAddEntity(curr.Value);
            }

            m_addEntityMap.Clear();
        }
    }

    //根据类型来获得指定的实体类
    public List<EntityBase> GetEntityListByType(int type)
    {
        m_EntityTypeList.Clear();
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())
        {
            var curr = enumr.Current;
            if (curr.Value.entityType.Equals(type))
            {
                m_EntityTypeList.Add(curr.Value);
            }
        }
        return m_EntityTypeList;    //要小心使用啊，只能论帧使用，下一帧该列表就被清空啦
    }

    /// <summary>
    /// Only queues the entity; it stays live and keeps updating until the next OnTick drains the
    /// queue.
    /// </summary>
    public void Reclaim(EntityBase kEntity)     //回收
    {
        this.AddWillDelEntity(kEntity);
    }

    /// <summary>
    /// Takes the entity out of both the live and pending maps and pushes it onto its type's pool,
    /// so it can be handed out again by CreateEntity.
    /// </summary>
    void RealReclaim(EntityBase kEntity)
    {
        if (m_dicEntityUpdate.ContainsKey(kEntity.gid))      //移除更新队列
        {
            m_dicEntityUpdate.Remove(kEntity.gid);
        }

        // Checks that the pending entry is this exact instance, so a different entity waiting
        // under the same gid is left alone; this also stops a create-then-reclaim in one frame
        // from being promoted afterwards.
        if (m_addEntityMap.GetValue(kEntity.gid) == kEntity)
            m_addEntityMap.Remove(kEntity.gid);

        // Indexes the pool array with the entity's own type.
        List<EntityBase> cache = m_dicEntityCache[kEntity.entityType];    //放到缓存池
        cache.Add(kEntity);
    }

    /// <summary>
    /// 让实体在下一帧生效，不要让实体自己添加自己
    /// 
    /// 之所以要这么做，是因为我们不知道何时加入是安全的，例如Monster Spawn时， 
    /// Div.Scene.Update会执行一遍GS或怪物CSAI的塞进来的Action————
    /// (m_pAttacker.GetCombatController().GetState()) == SKILL_SDATE.FORCE_INTERRUPT
    /// 然后刷怪又得分次刷出来，Update每刷一只出来，这里就得Add一
    /// 而，此时此刻在刷怪，仍在遍历刷怪队列，避免错误就只能另开一个队列了
    /// </summary>
    /// <param name="kEntity"></param>
    private void RealAddEntity(EntityBase kEntity)
    {
        // A gid already live is not overwritten: the existing entity stays and the new one is only
        // logged.
        if (!m_dicEntityUpdate.ContainsKey(kEntity.gid))
        {
            m_dicEntityUpdate.Add(kEntity.gid, kEntity);
        }
        else
        {
            Logger.LogWarn("要添加的Entity已存在" +kEntity.gid);
        }
    }

    public EntityBase GetEntity(int gid)
    {
        // Looks in the live map first, so a live entity wins over a pending one with the same gid.
        if (m_dicEntityUpdate.ContainsKey(gid))
        {
            return m_dicEntityUpdate[gid];
        }
        else if(m_addEntityMap.ContainsKey(gid))
        {
            return m_addEntityMap[gid];
        }

        return null;
    }

    //清除指定类型的缓存列表(主要是镜像前哨站的记录清除)
    public void ClearCacheListByType(int type)
    {
        EntityBase kEntity;
        // Keys are gathered first and removed afterwards, because removing from a Dictionary while
        // enumerating it throws.
        List<int> kList = new List<int>();
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())
        {
            kEntity = enumr.Current.Value;
            if (kEntity.entityType == type)
            {
                kList.Add(enumr.Current.Key);
            }
        }
        for (int i = 0; i < kList.Count; i++)
        {
            int newKey = kList[i];
            kEntity = m_dicEntityUpdate[newKey];
            kEntity.Release();
            m_dicEntityUpdate.Remove(newKey);
        }
        kList.Clear();
    }

    //加入即将删除的Entity
    public void AddWillDelEntity(EntityBase value)
    {
        m_delEntityList.Add(value);
    }

    //加入即将添加的Entity
    public void AddWillAddEntity(EntityBase value)
    {
        if (!m_addEntityMap.ContainsKey(value.gid))
            m_addEntityMap.Add(value.gid, value);
    }

    //释放所有的Entity
    public void ReleaseAll()
    {
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())
        {
            enumr.Current.Value.Release(false);
        }
        m_dicEntityUpdate.Clear();

        var addEnumr = m_addEntityMap.GetEnumerator();
        while (addEnumr.MoveNext())
        {
            addEnumr.Current.Value.Release(false);
        }
        m_addEntityMap.Clear();

        //再回收一遍缓存的Idle动作
        IzModelCache.ms_kSig.ClearAllCache();
        m_dicEntityGO.Clear();
    }

    /// <summary>
    /// The order matters: update first, then reclaims, then adds. Anything created or reclaimed
    /// during an update only changes the live map after its enumeration ends, and a reclaim queued
    /// in the same frame as a create removes the pending entry before it can be promoted.
    /// </summary>
    public void OnTick(float dt)
    {
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())        //更新所有Entity
        {
            enumr.Current.Value.OnUpdate(dt);
        }

        int i;
        if (m_delEntityList.Count > 0)
        {
            for (i = 0; i < m_delEntityList.Count; i++)
                RealReclaim(m_delEntityList[i]);
            m_delEntityList.Clear();    //删除列表清空
        }

        if (m_addEntityMap.Count > 0)
        {
            // Reuses the enumerator variable, which is the same Dictionary enumerator type for
            // both maps.
            enumr = m_addEntityMap.GetEnumerator();
            while (enumr.MoveNext())
            {
                RealAddEntity(enumr.Current.Value);
            }
            m_addEntityMap.Clear();
        }

        // The sprint manager may not exist yet, so it is ticked only when present; the other
        // subsystems are always ticked after the entity bookkeeping.
        if (IzSprintManager.ms_kSig != null)
            IzSprintManager.ms_kSig.Update(dt);
        Buff.BuffMgr.Instance.OnUpdate();

        SkillObjCtrl<AOE>.Instance.Update();
        SkillObjCtrl<Bullet>.Instance.Update();
        SkillObjCtrl<SkillEffect>.Instance.Update();
        SkillProgressCtrl.Instance.Update();
    }

    public void Run(bool bValue = true)
    {
        if (bValue)
            TickManager.Instance.AddTick(this);
        else
            TickManager.Instance.RemoveTick(this);
    }

    //离自己最近的一个实体
    public EntityBase FindNearestEntity(EntityBase kOwnEntity)
    {
        EntityBase kNearestEntity = null;       //最近敌人
        EntityBase kEntity = null;              //当前敌人
        float fND = 0f;                       //最近敌人
        float fED = 0f;                       //当前敌人
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())        //发现敌方
        {
            kEntity = enumr.Current.Value;
            if (kEntity.camp == kOwnEntity.camp || kEntity.isDead || !kEntity.CanBeAttacked(kOwnEntity.camp))
                continue;

            if (kNearestEntity == null)
            {
                kNearestEntity = kEntity;
                // Squared distances sort the same way as real ones, so no square root is needed;
                // for example, candidates at squared 9 and then 4 end with the second chosen, and
                // a tie keeps the one found first.
                fND = UtilsExtends.DistanceOnXZSquare(kOwnEntity.position, kEntity.position);
            }
            else
            {
                fED = UtilsExtends.DistanceOnXZSquare(kOwnEntity.position, kEntity.position);
                if (fED < fND)
                {
                    kNearestEntity = kEntity;
                    fND = fED;
                }
            }
        }
        return kNearestEntity;
    }

    /// <summary>
    /// Scans the GameObject map, not the live map, so only entities bound to a GameObject can be
    /// found; the first match in dictionary order is returned.
    /// </summary>
    public EntityBase GetEntityByIndex(int index)
    {
        var enumr = m_dicEntityGO.GetEnumerator();
        while (enumr.MoveNext())
        {
            var curr = enumr.Current;
            if (curr.Value.Index == index)
                return curr.Value;
        }
        return null;
    }

    /// <summary>
    /// Returns null rather than an empty list when no GameObject-mapped entity has that group.
    /// </summary>
    public List<EntityBase> GetEntityByGroup(int group)
    {
        List<EntityBase> rtn = null;
        var enumr = m_dicEntityGO.GetEnumerator();
        while (enumr.MoveNext())
        {
            var curr = enumr.Current;
            if (curr.Value.Group == group)
            {
                if (rtn == null)
                    rtn = new List<EntityBase>();
                rtn.Add(curr.Value);
            }
        }
        return rtn;
    }

    /// <summary>
    /// Returns the first GameObject-mapped entity with that ProtoId in dictionary order; duplicates
    /// beyond the first are not reachable here.
    /// </summary>
    public EntityBase GetEntityByProtoId(int protoId)
    {
        var enumr = m_dicEntityGO.GetEnumerator();
        while (enumr.MoveNext())
        {
            var curr = enumr.Current;
            if (curr.Value.ProtoId == protoId)
                return curr.Value;
        }
        return null;
    }

    public EntityBase GetEntityByGameObject(GameObject kGO)
    {
        if (m_dicEntityGO.ContainsKey(kGO))
            return m_dicEntityGO[kGO];

        return null;
    }

    public void RemoveEntityGameObject(GameObject kGO)
    {
        if (m_dicEntityGO.ContainsKey(kGO))
        {
            m_dicEntityGO.Remove(kGO);
        }
        else
        {
            Logger.Log("没有可删除的GameObject:", kGO);
        }
    }

    /// <summary>
    /// A GameObject that is already mapped keeps its old entity; the new one is only logged, never
    /// stored.
    /// </summary>
    public void SetEntityGameObject(GameObject kGO, EntityBase kEnt)
    {
        if (m_dicEntityGO.ContainsKey(kGO))
        {
            Logger.Log("有重复的GameObject:", kGO);
        }
        else
        {
            m_dicEntityGO[kGO] = kEnt;
        }
    }

    //仲裁机定时检
    public void SendSyncEntityMsg(int roleId)
    {
        Dictionary<int, EntityBase> allExistEnts = new Dictionary<int, EntityBase>();

        //1.加入UpdateList的Entity
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())
        {
            var curr = enumr.Current;
            EntityBase ent = curr.Value;
            // Filters on Protocol.EntityType values, so the player and main-role types are never
            // reported.
            if (ent.entityType == (int)Protocol.EntityType.PLAYER || ent.entityType == (int)Protocol.EntityType.MAINROLE)
                continue;
            // Assigning by gid means a pending entry overwrites a live one with the same gid
            // instead of throwing.
            allExistEnts[ent.gid] = ent;
        }

        //2.加入AddList的Entity
        enumr = m_addEntityMap.GetEnumerator();
        while (enumr.MoveNext())
        {
            var curr = enumr.Current;
            EntityBase ent = curr.Value;
            if (ent.entityType == (int)Protocol.EntityType.PLAYER || ent.entityType == (int)Protocol.EntityType.MAINROLE)
                continue;
            allExistEnts[ent.gid] = ent;
        }

        //3.去掉即将DelList的
        for (int iDelInc = 0; iDelInc < m_delEntityList.Count; iDelInc++)
        {
            EntityBase delEnt = m_delEntityList[iDelInc];
            if (allExistEnts.ContainsKey(delEnt.gid))
                allExistEnts.Remove(delEnt.gid);
        }

        //4.发消息出去
        if (allExistEnts.Count > 0)
        {
            Proto_C2S_Scene_Obj_sync sendMsg = new Proto_C2S_Scene_Obj_sync();
            sendMsg.roleId = roleId;
            enumr = allExistEnts.GetEnumerator();
            while (enumr.MoveNext())
            {
                var curr = enumr.Current;
                EntityBase ent = curr.Value;
                Proto_p_obj_viewin view = new Proto_p_obj_viewin();
                view.gid = ent.gid;
                view.otype = (sbyte)ent.entityType;
                view.protoid = ent.ProtoId;

                Vector3 pos = ent.position;
                // A zero position is treated as not yet placed and falls back to BornPos; an
                // entity with both at zero is left out of the message.
                if (pos == Vector3.zero)
                {
                    pos = ent.BornPos;
                    if (pos == Vector3.zero)
                        continue;
                }
                view.posX = pos.x;
                view.posY = pos.y;
                view.posZ = pos.z;
                // Index and group are narrowed to short and the type to sbyte to fit the message
                // fields.
                view.index = (short)ent.Index;
                view.group = (short)ent.Group;
                view.face = ent.face;
                view.curhp = (int)ent.GetAttribute((int)Engine.Utility.EntityAttribute.CURHP);
                // Entries with ProtoId 0 are logged and not added, because the receiver would have
                // no prototype for them.
                if (ent.ProtoId != 0)
                {
                    sendMsg.objs.Add(view);
                }
                else
                {
                    Debug.LogError(string.Format("仲裁机同步Entity报错：类型{0}，Id{1}", ent.entityType, ent.ProtoId));
                }
            }
            Engine.NetSocketManager.Instance.SendMessage(sendMsg);
        }
    }

    //圆形范围内查找的实体列表
    public void FindEntityInCircle(Vector3 vec3Center, float fMinRadius, float fMaxRadius, ref List<EntityBase> listEntity)
    {
        float fDis = 0;
        float fSqMinR = fMinRadius * fMinRadius;      //平方减少开销
        float fSqMaxR = fMaxRadius * fMaxRadius;

        EntityBase kEntity = null;
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())        //发现敌方
        {
            kEntity = enumr.Current.Value;
            if (kEntity == null || !kEntity.CanFindOut() || kEntity.isDead ) 
                continue;

            fDis = UtilsExtends.DistanceOnXZSquare(kEntity.position, vec3Center);
            if (fDis > fSqMaxR || fDis < fSqMinR)   //判断是否在范围之内
                continue;

            if (listEntity == null)
                listEntity = new List<EntityBase>();
            listEntity.Add(kEntity);
        }
    }

    //圆形范围判断是否有敌人在范围内
    public bool IsFindEntityInCircle(Vector3 vec3Center, float fMinRadius, float fMaxRadius, int iOwnCamp)
    {
        float fDis = 0;
        float fSqMinR = fMinRadius * fMinRadius;      //平方减少开销
        float fSqMaxR = fMaxRadius * fMaxRadius;

        EntityBase kEntity = null;
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())        //发现敌方
        {
            kEntity = enumr.Current.Value;
            if (kEntity == null || !kEntity.CanFindOut() || kEntity.camp == iOwnCamp || kEntity.isDead || !kEntity.CanBeAttacked(iOwnCamp))
                continue;

            fDis = UtilsExtends.DistanceOnXZSquare(kEntity.position, vec3Center);
            if (fDis <= fSqMaxR && fDis >= fSqMinR)   //判断是否在范围之内
                return true;
        }
        return false;
    }

    //圆形范围内查找的怪物列表
    public void FindMonsterInCircle(Vector3 vec3Center, float fMaxRadius, ref List<EntityBase> listEntity, int iOwnCamp, int findMaxCount = 99)
    {

        float fDis = 0;
        float fSqMaxR = fMaxRadius * fMaxRadius;      //平方减少开销

        EntityBase kEntity = null;
        var enumr = m_dicEntityUpdate.GetEnumerator();
        int count = 0;
        while (enumr.MoveNext())        //发现敌方
        {
            kEntity = enumr.Current.Value;
            if (kEntity == null || kEntity.camp == iOwnCamp || kEntity.entityType != (int)EntityType.Monster || kEntity.isDead || !kEntity.CanBeAttacked(iOwnCamp))
                continue;

            fDis = UtilsExtends.DistanceOnXZSquare(kEntity.position, vec3Center);
            if (fDis <= fSqMaxR)   //判断是否在范围之内
            {
                listEntity.Add(kEntity);
                count++;
                if (count >= findMaxCount)
                    return;
            }
        }
    }

    /// <summary>
    /// The 全部 value matches any target, 友方 matches the same camp, 敌方 matches a different camp, and
    /// any other value matches none.
    /// </summary>
    public static bool CompareHitType(SKILL_HIT_TYPE type, int camp, EntityBase target)
    {
        if (SKILL_HIT_TYPE.全部 == type)
        {
            return true;
        }
        if (SKILL_HIT_TYPE.友方 == type && target.camp == camp)
        {
            return true;
        }
        if (SKILL_HIT_TYPE.敌方 == type && target.camp != camp)
        {
            return true;
        }
        return false;
    }

    //圆柱形范围内查找的实体列表(XZ上是圆，高度一定)
    public void FindEntityInSkillCircle(Vector3 vec3Center, float fRadius, float fHeight, ref List<EntityBase> listEntity, SKILL_HIT_TYPE type, int camp)
    {
        EntityBase kEntity = null;
        float fDis = 0;
        float fRange = 0;
        float yUpper = vec3Center.y + fHeight / 2f;        //Y上限
        float yLower = vec3Center.y - fHeight / 2f;        //Y下限
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())        //发现敌方
        {
            kEntity = enumr.Current.Value;
            if (kEntity == null || !kEntity.CanFindOut() || !kEntity.CanBeAttacked() || !CompareHitType(type, camp, kEntity))
                continue;

            fRange = fRadius + kEntity.radius;
            fDis = UtilsExtends.DistanceOnXZSquare(vec3Center, kEntity.position);
            if (fDis <= fRange * fRange && kEntity.highPosY >= yLower && kEntity.lowPosY <= yUpper)   //判断是否在范围之内
            {
                listEntity.Add(kEntity);
            }
        }
    }

    //扇形范围内查找的实体列表
    public void FindEntityInSkillSector(Vector3 vec3Center, Vector3 vec3Dir, float fAngle, float fRadius, float fHeight, ref List<EntityBase> listEntity, SKILL_HIT_TYPE type, int camp)
    {
        EntityBase kEntity = null;

	    float yUpper = vec3Center.y + fHeight / 2;        //Y上限
	    float yLower = vec3Center.y - fHeight / 2;        //Y下限


        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())        //发现敌方
        {
            kEntity = enumr.Current.Value;
            if (kEntity == null || !kEntity.CanBeAttacked() || !CompareHitType(type, camp, kEntity) )
                continue;
			var kPos = kEntity.transform.position ;
            Vector3 vec3Dis = kPos - vec3Center;
            float fRange = fRadius + kEntity.radius;

            if (UtilsExtends.DistanceOnXZSquare(vec3Center, kPos) <= fRange * fRange && UtilsExtends.AngleOnXZ(vec3Dir, vec3Dis) <= (fAngle / 2)
                && kEntity.highPosY >= yLower && kEntity.lowPosY <= yUpper) 
            {
                listEntity.Add(kEntity);
            }
		}
    }

    /// <summary>
    /// 找一个扇形里的友军和敌方数据
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="radius"></param>
    /// <param name="mates"></param>
    /// <param name="enemys"></param>
    public void FindEntityInSkillSector(int angle, float radius, out List<EntityBase> mates, out List<EntityBase> enemys, EntityBase myself)
    {
        mates = new List<EntityBase>();
        enemys = new List<EntityBase>();
        int camp = myself.camp;                   //自己阵营
        Vector3 center = myself.transform.position;       //自己位置
        Vector3 vec3Dir = myself.transform.forward; //目标方向
        // The int angle is a full width, halved here, so 60 accepts targets within 30 degrees of
        // the caller's forward.
        float fRange = angle / 2f;
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())
        {
            var curr = enumr.Current;
            EntityBase target = curr.Value;
            if (target == null || target.isDead || target.gameObject == null || !target.CanFindOut()) continue;
            //公式
            Vector3 pos = target.transform.position;
            Vector3 vec3Dis = pos - center;     //目标点相对于球心的方向
            float range = radius + target.radius;
            if (UtilsExtends.DistanceOnXZSquare(center, pos) <= range * range && UtilsExtends.AngleOnXZ(vec3Dir, vec3Dis) <= fRange)
            {
                if (target.CanBeAttacked(camp))
                {
                    enemys.Add(target);
                }
                else
                {
                    mates.Add(target);
                }
            }
        }
    }

    //四边形范围内查找的实体列表
    public void FindEntityInSkillRect(Vector3 vec3Center, Vector3 vec3Dir, float fRadius, float fWidth, float fHeight, ref List<EntityBase> listEntity, SKILL_HIT_TYPE type, int camp)
    {
        EntityBase kEntity = null;
        var enumr = m_dicEntityUpdate.GetEnumerator();

		float yUpper = vec3Center.y + fHeight / 2;        //Y上限
		float yLower = vec3Center.y - fHeight / 2;        //Y下限

		while (enumr.MoveNext())        //发现敌方
        {
            kEntity = enumr.Current.Value;

            if (kEntity == null || !kEntity.CanFindOut() || !kEntity.CanBeAttacked() || !CompareHitType(type, camp, kEntity))
                continue;

            var kPos = kEntity.transform.position;
            float fRange = fRadius + kEntity.radius;
            float fDWidth = fWidth + kEntity.radius;
            Vector3 vec3Dis = kPos - vec3Center;
            if (UtilsExtends.DistanceOnXZSquare(vec3Center, kPos) <= fRange * fRange && UtilsExtends.DotOnXZ(vec3Dir, vec3Dis) >= 0 
                && kEntity.highPosY >= yLower && kEntity.lowPosY <= yUpper)   //判断是否在范围之内
            {
                // The projection is done in 3D on the unflattened offset, so a height difference
                // between center and target also adds to the sideways distance.
                if ((vec3Dis - Vector3.Project(vec3Dis, vec3Dir)).sqrMagnitude <= (fDWidth * fDWidth))
                    listEntity.Add(kEntity);
            }
        }
    }

    //射线检测到达的实体列表
    public void FindEntityInSkillRay(Vector3 vec3Center, Vector3 vec3Dir, float fRadius, ref List<EntityBase> listEntity, SKILL_HIT_TYPE type, int camp)
    {
        RaycastHit[] hits = Physics.RaycastAll(vec3Center, vec3Dir, fRadius);   //找到射线碰上的所有游戏对象
        for (int i = 0; i < hits.Length; i++)   //循环找到的游戏对象
        {
            RaycastHit hit = hits[i];
            GameObject tempGO = hit.collider.gameObject;                //得到一个碰到物体
            EntityBase entity = GetEntityByGameObject(tempGO);       //换成实体
            if (entity != null && entity.CanBeAttacked() && CompareHitType(type, camp, entity))
            {
                listEntity.Add(entity);
            }
        }
    }

	/// <summary>
	/// 找一个导航点,如果有怪,就返回自己算了
	/// </summary>
	/// <returns></returns>
	public Vector3 FindNavPoint()
	{
		EntityBase navi = null ;
		EntityBase kEntity = null;
		var enumr = m_dicEntityUpdate.GetEnumerator();
		while (enumr.MoveNext())
		{
			kEntity = enumr.Current.Value;
			if (kEntity != null )
			{
				if( kEntity.entityType == (int)EntityType.Monster )
					return Vector3.zero ;
				if( kEntity.entityType == (int)EntityType.NaviStone )
					navi = kEntity ;
			}
		}
		if(navi!=null)
			return navi.position ;
		else
			return Vector3.zero ;
	}

	/// <summary>
	/// Checks the main role first, then players, using full 3D distance with the edge included;
	/// nothing is checked when there is no main role. It refills the shared list from
	/// GetEntityListByType, which replaces whatever an earlier caller got from it.
	/// </summary>
	public EntityBase FindFirstPlayerStepIntoCircle(Vector3 center, float radius)
	{
		if(EntityMainRole.Instance != null)
		{
			if((EntityMainRole.Instance.position - center).magnitude <= radius)
			{
				return EntityMainRole.Instance;
			}

			var list = EntityManager.Instance.GetEntityListByType((int)Protocol.EntityType.PLAYER);
			for(int i = 0; i < list.Count; i++)
			{
				if((list[i].position - center).magnitude <= radius)
				{
                    return list[i];
				}
			}
		}
		return null;
	}

    //(战车专用接口)是否有人踩到机甲的攻击范围之内
    public bool FindAvailPlayerInCarrierTerritory(Vector3 center, float radius, out EntityPlayer player)
    {
        player = null;
        EntityBase kEntity = null;
        var enumr = m_dicEntityUpdate.GetEnumerator();
        while (enumr.MoveNext())        //发现敌方
        {
            kEntity = enumr.Current.Value;
            if (kEntity != null && kEntity is EntityPlayer && !((EntityPlayer)kEntity).isOnCarrier && kEntity.CanFindOut()
                && kEntity.CanBeAttacked() && kEntity.CanMove())
            {
                if (UtilsExtends.DistanceOnXZSquare(center, kEntity.position) <= (radius * radius))
                {
                    player = (EntityPlayer)kEntity;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Runs only while the creator map still exists; afterwards the pool array is null, so
    /// CreateEntity and RealReclaim cannot be used until a new manager is built.
    /// </summary>
    public void Destruct()
    {
        if (m_dicEntityCreator != null)
        {
            m_dicEntityCreator.Clear();
            m_dicEntityCache = null;
            m_dicEntityUpdate.Clear();
            m_dicEntityGO.Clear();
        }
    }
}
