/*
 * A capturable tower entity: on each update it gathers the entities within m_range, and when they
 * all belong to one camp, the nearest of them starts a timed read. Once m_readtime server ticks
 * pass, the tower switches to that camp. Try_Read_Begin sets the shared reading state
 * (m_isReading, m_read_begin_servertick, m_toucher), Try_Read_Break clears it, and Try_Read_Done
 * turns it into ownership and refreshes the camp effect. Each of these sends a client-to-server
 * message unless isSync is true. Init must run before updates, because the constructor leaves
 * m_status at -1 and CanUpdate rejects that.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityFlagTower : EntityBase
{
    public static EntityFlagTower Creator(int gid)
    {
        return new EntityFlagTower(gid);
    }

    public EntityFlagTower(int gid)
    {
        m_gid = gid;
        m_entityType = EntityTypeDefine.EntityType_FlagTower;
        // A status of -1 marks a tower that is uninitialised or released, and CanUpdate skips it
        // until Init sets the status to 0.
        m_status = -1;
        m_isReading = false;
        m_read_begin_servertick = 0;
    }

    public void Init(int protoId, int prefabId, float range, int readtime)
    {
        m_protoId = protoId;
        m_prefabId = prefabId;
        m_range = range;
        m_readtime = readtime;

        m_forceId = 0;
        m_status = 0;
        m_isReading = false;
        m_read_begin_servertick = 0;
        m_toucher = null;
        m_owner = null;
        mates = new List<EntityBase>();
        enemys = new List<EntityBase>();
    }

    protected override void OnResLoaded()
    {
        base.OnResLoaded();

        // The wall layer and a non-trigger collider make the tower a solid obstacle rather than a
        // trigger zone.
        if (null != gameObject) gameObject.layer = LayerName.iWallLayer;
        if (null != m_kMyCollider) m_kMyCollider.isTrigger = false;
    }

    public override void Release(bool bCache = true)
    {
        base.Release(bCache);
        m_prefabId = 0;
        m_range = 0.0f;
        m_readtime = 0;

        m_forceId = 0;
        m_status = -1;
        m_isReading = false;
        m_read_begin_servertick = 0;
        m_toucher = null;
        m_owner = null;
        mates = null;
        enemys = null;
    }

    /// <summary>
    /// Under exact sync, only the main role flagged as judge runs the capture logic, so a single
    /// client drives the begin, break and done messages.
    /// </summary>
    bool CanUpdate()
    {
        if (m_status == -1)
        {
            return false;
        }
        if (IsUnAvailable())
        {
            return false;
        }
        if (null == Scene)
        {
            return false;
        }
        if (Scene.ExactSync && !EntityMainRole.Instance.IsJudge)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns false at the first entity whose camp differs from the first camp set. A camp of 0
    /// leaves the force unset, so a later entity's camp is adopted instead. An empty list returns
    /// true with a null target, which Try_Read_Begin ignores. Example: camps 2 and 2 at distances 3
    /// and 1 pick the second entity; camps 2 and 5 return false.
    /// </summary>
    bool CheckOneForce(List<EntityBase> list, out EntityBase target)
    {
        int theForce = 0;
        float nearestDistance = 9999.0f;
        EntityBase nearestTarget = null;

        for (int i = 0; i < list.Count; i++)
        {
            EntityBase e = list[i];
            if (0 == theForce)
            {
                theForce = e.camp;
            }

            if (theForce != e.camp)
            {
                target = null;
                return false;
            }

            float distance = UtilsExtends.DistanceOnXZ(position, e.position);
            // Because the test is <=, the later entity in the list wins a distance tie.
            if (distance <= nearestDistance)
            {
                nearestDistance = distance;
                nearestTarget = e;
            }
        }

        target = nearestTarget;
        return true;
    }

    /// <summary>
    /// Removing both effects first ensures that only one remains, chosen by whether the owning camp
    /// matches the local main role's camp.
    /// </summary>
    void UpdateBuff()
    {
        Singleton<BuffEffectMgr>.Instance.RemoveEffect(this, CONST_EFFECT_ID_MATE);
        Singleton<BuffEffectMgr>.Instance.RemoveEffect(this, CONST_EFFECT_ID_ENERMY);
        if (m_forceId == EntityMainRole.Instance.camp)
        {
            Singleton<BuffEffectMgr>.Instance.AddEffectWithEffectId(this, CONST_EFFECT_ID_MATE, CONST_EFFECT_POS);
        }
        else
        {
            Singleton<BuffEffectMgr>.Instance.AddEffectWithEffectId(this, CONST_EFFECT_ID_ENERMY, CONST_EFFECT_POS);
        }
    }
    
    public void Try_Read_Break(bool isSync = false)
    {
        if (m_isReading)
        {
            // The break is reported only when a read was really started by a toucher and this call
            // is not a synced one. Local state is cleared either way.
            if (null != m_toucher && !isSync)
            {
                Proto_C2S_Flagtower_Read_break proto = new Proto_C2S_Flagtower_Read_break();
                proto.tower_gid = gid;
                Engine.NetSocketManager.Instance.SendMessage(proto);
            }
            m_isReading = false;
            m_read_begin_servertick = 0;
            m_toucher = null;
            ActionBegin_Const(FSMActionType.Action_Idle, true);
            CommonProgressBar.Break();
        }
    }

    public void Try_Read_Begin(EntityBase toucher, bool isSync = false, int begin_servertick = 0)
    {
        if (null == toucher)
        {
            return;
        }
        // Returning early when the same camp is already reading, or already owns the tower, keeps
        // the running timer intact, so OnUpdate can call this every frame.
        if (null != m_toucher && m_toucher.camp == toucher.camp)
        {
            return;
        }
        if (null != m_owner && m_owner.camp == toucher.camp)
        {
            return;
        }

        // A read by another camp is cancelled and reported before the new one starts.
        Try_Read_Break();

        // The start tick comes from the current server tick and is sent to the server with the
        // toucher's gid.
        int begintime = TimeManager.Instance.ServerTick;
        if (!isSync)
        {
            Proto_C2S_Flagtower_Read_begin proto = new Proto_C2S_Flagtower_Read_begin();
            proto.tower_gid = gid;
            proto.role_id = toucher.gid;
            proto.begin_servertick = begintime;
            Engine.NetSocketManager.Instance.SendMessage(proto);
        }

        m_isReading = true;
        m_read_begin_servertick = begintime;
        m_toucher = toucher;
        ActionBegin_Const(FSMActionType.Action_Idle, true);

        // Only the local main role sees a progress bar. Its length is m_readtime divided by 1000,
        // so 3000 gives 3.0.
        if (m_toucher == EntityMainRole.Instance)
        {
            CommonProgressBar.ShowProgressBar("占领中......", (float)m_readtime / 1000.0f, PROGRESS_TYPE.INCREASE);
        }
    }

    public void Try_Read_Done(bool isSync = false)
    {
        // Example: a start tick of 10000 with m_readtime 3000 completes at server tick 13000 or
        // later.
        if (m_isReading && TimeManager.Instance.ServerTick >= m_read_begin_servertick + m_readtime)
        {
            if (!isSync)
            {
                Proto_C2S_Flagtower_Read_done proto = new Proto_C2S_Flagtower_Read_done();
                proto.tower_gid = gid;
                proto.forceid = m_toucher.camp;
                Engine.NetSocketManager.Instance.SendMessage(proto);
            }
            
            m_status = 1;
            m_isReading = false;
            m_read_begin_servertick = 0;
            m_forceId = m_toucher.camp;
            // Setting the owner makes later begins from this camp return early, so the tower keeps
            // its camp until another camp completes a read.
            m_owner = m_toucher;
            ActionBegin_Const(FSMActionType.Action_Idle, true);
            CommonProgressBar.Break();
            UpdateBuff();
        }
    }

    /// <summary>
    /// Each update queries the view, checks for a single camp, then begins and tries to finish a
    /// read in that order. Any failure breaks the current read.
    /// </summary>
    public override void OnUpdate(float dt)
    {
        if (!CanUpdate())
        {
            return;
        }

        List<EntityBase> list = GetObjsInView(m_range);
        if (null == list)
        {
            Try_Read_Break(false);
            return;
        }

        EntityBase target;
        if (!CheckOneForce(list, out target))
        {
            Try_Read_Break(false);
            return;
        }

        Try_Read_Begin(target, false, 0);
        Try_Read_Done(false);
    }

    public override bool CanFindOut()
    {
        return false;
    }

    private const int CONST_EFFECT_ID_MATE = 9995;
    private const int CONST_EFFECT_ID_ENERMY = 9996;
    private const int CONST_EFFECT_POS = 1;

    private float m_range;
    private int m_readtime;
    private int m_forceId;
    private int m_status;

    private bool m_isReading;
    private int m_read_begin_servertick;
    private EntityBase m_toucher;
	private EntityBase m_owner;
	
    private List<EntityBase> mates;
    private List<EntityBase> enemys;
}
