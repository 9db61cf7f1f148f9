using UnityEngine;


public class EntitySign : EntityBase
{
    /// <summary>
    /// 系统生成器
    /// </summary>
    /// <param name="gid"></param>
    /// <returns></returns>
    public static EntityBase Creator(int gid)
    {
        return new EntitySign(gid);
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="gid"></param>
    public EntitySign(int gid)
    {
        m_gid = gid;
        m_entityType = (int)EntityType.EntitySign;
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
    /// 数据刷新
    /// </summary>
    public void UpdateDataModel(SignVo signVo)
    {
        m_prefabId = signVo.prefabid;
        m_protoId = signVo.protoId;

        CreateDefaultModel();

        LoadRes(null, URLConst.GetEffect(prefabId.ToString()));
    }

    /// <summary>
    /// 模型资源加载完成 事件 处理
    /// </summary>
    protected override void OnResLoaded()
    {
        //名称
        m_kMyGameObject.name = Group + "#"
            + Index + "#"
            + prefabId + "#"
            + entityType + "#"
            + gid;
        m_kMyTransform = gameObject.transform;

        //层级
        gameObject.layer = LayerMask.NameToLayer("SceneLayer");

        gameObject.SetActiveExt(true);
        ReleaseDefaultModel();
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

}
