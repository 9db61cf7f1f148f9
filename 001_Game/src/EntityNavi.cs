/*
 * Represents a bare navigation entity that has no model. Its update, update registration and
 * resource loading are no-ops. UpdateDataModel creates an empty GameObject named in the usual
 * entity format. It reports its born position as its position, has no collider, and cannot be
 * found or attacked.
 */
using UnityEngine;

public class EntityNavi : EntityBase
{
    public static EntityBase Creator(int gid)
    {
        return new EntityNavi(gid);
    }
    public EntityNavi(int gid)
    {
        m_gid = gid;
        m_entityType = (int)VoBase.ENTITY_TYPE.NAVI;
    }

    public override void OnUpdate(float dt)
    {
    }


    protected override void AddUpdate(bool isAdd = true)
    {
    }

    public override void LoadRes(ON_MODEL_LOAD_FINISH fnResLoadFinish = null, string ResURL = null)
    {
    }

    public void UpdateDataModel()
    {

        m_prefabId = 1;
        m_protoId = 1;//和职业无关

        m_kMyGameObject = new GameObject();
        m_kMyGameObject.name = Group + "#" + Index + "#" + prefabId + "#" + entityType + "#" + gid;
        m_kMyTransform = gameObject.transform;
    }

    protected override void OnResLoaded()
    {
      
    }

    public new Collider collider
    {
        get { return null; }
    }

    /// <summary>
    /// Because `new` hides the base member, only code that holds an EntityNavi reference sees the
    /// born position.
    /// </summary>
    public new Vector3 position
    {
        get
        {
            return m_bornPos;
        }
    }

    public override bool CanFindOut()
    {
        return false;
    }

    /// <summary>
    /// 释放时执行
    /// </summary>
    /// <param name="bCache">是否放入缓存池,true = 放入对象池，false = 直接销毁</param>
    public override void Release(bool bCache = true)
    {
        // Repeated calls return early; with bCache the entity is reclaimed to the pool before its
        // object is destroyed.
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
        m_kWeaponTrans = null;
        m_kLaserScopeTrans = null;
        m_defaultBodyShader = null;
        m_defaultHeadShader = null;
    }


    public override bool CanBeAttacked()
    {
        return false;
    }

}
