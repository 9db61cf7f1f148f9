/*
 * Provides a single system entity, created lazily by Instance and also returned by Creator for any
 * gid. It loads no resources and joins no updates. UpdateDataModel instead builds a bare
 * GameObject named "Skill Dispatcher" directly, and Release tears it down.
 */
using UnityEngine;
/// <summary>
/// 系统
/// </summary>
public class EntitySys : EntityBase
{
    private static EntitySys m_instance;
    /// <summary>
    /// Private so the instance can only come from Instance, which passes the EntityType.EntitySys
    /// value as the gid.
    /// </summary>
    private EntitySys(int gid)
    {
        m_gid = gid;
        m_entityType = (int)EntityType.EntitySys;
    }

    public static EntitySys Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EntitySys((int)EntityType.EntitySys);
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Ignores gid, so every request through this factory yields the same singleton.
    /// </summary>
    public static EntityBase Creator(int gid)
    {
        return Instance;
    }

    /// <summary>
    /// 生命周期 刷新
    /// </summary>
    public override void OnUpdate(float dt)
    {
    }

    /// <summary>
    /// 是否加入update
    /// </summary>
    protected override void AddUpdate(bool isAdd = true)
    {
    }

    /// <summary>
    /// 加载模型
    /// </summary>
    public override void LoadRes(ON_MODEL_LOAD_FINISH fnResLoadFinish = null, string ResURL = null)
    {
    }

    /// <summary>
    /// 数据刷新
    /// </summary>
    public void UpdateDataModel()
    {

        // Fixed ids of 1, as the empty LoadRes never loads a prefab for this entity.
        m_prefabId = 1;
        m_protoId = 1;

        m_kMyGameObject = new GameObject();
        m_kMyGameObject.name = "Skill Dispatcher";
        m_kMyTransform = gameObject.transform;

    }
    /// <summary>
    /// 模型资源加载完成 事件 处理
    /// </summary>
    protected override void OnResLoaded()
    {
    }

    /// <summary>
    /// 碰撞区域
    /// </summary>
    public Collider collider
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// 出生点位置
    /// </summary>
    public Vector3 position
    {
        get
        {
            return this.m_bornPos;
        }
    }

    /// <summary>
    /// 是否可被发现
    /// </summary>
    /// <returns></returns>
    public override bool CanFindOut()
    {
        return false;
    }

    /// <summary>
    /// 是否可被攻击
    /// </summary>
    /// <returns></returns>
    public override bool CanBeAttacked()
    {
        return false;
    }

    /// <summary>
    /// Runs once: m_isReleased stops repeat calls. With bCache the entity goes back to
    /// EntityManager first, then its GameObject is unregistered and destroyed, and cached
    /// component, AI and shader references are cleared.
    /// </summary>
    public override void Release(bool bCache = true)
    {
        if (m_isReleased)
        {
            return;
        }
        m_isReleased = true;

        if (bCache) EntityManager.Instance.Reclaim(this);
        if (gameObject != null)
        {
            EntityManager.Instance.RemoveEntityGameObject(gameObject);
            gameObject.Destroy();
        }

        m_kRenderer = null;
        m_kMyGameObject = null;
        m_kAnimatorWrap = null;
        m_kMyTransform = null;
        m_kMyCollider = null;
        m_AIStack = null;
        m_IsInAIStatus = false;
        m_AIMemory = null;
        m_kLaserScopeTrans = null;
        m_defaultBodyShader = null;
        m_defaultHeadShader = null;
    }

}
