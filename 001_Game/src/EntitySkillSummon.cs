/*
 * Represents an object summoned by a skill. UpdateDataModel stores a SkillSummonVo, copies its ids
 * and starts loading a model or an effect resource. OnResLoaded then configures the loaded
 * GameObject from that same config. Each frame only advances its lifetime. It can never be found
 * or attacked, and its death always skips the delay.
 */
using UnityEngine;
using Props;
using SkillAction;

public class EntitySkillSummon : EntityBase
{
    /// <summary>
    /// Set by UpdateDataModel and read again in OnResLoaded for IsModel and HaveColider, so
    /// UpdateDataModel must run before the resource finishes loading.
    /// </summary>
    private SkillSummonVo m_configVo;

    /// <summary>
    /// 系统生成器
    /// </summary>
    /// <param name="gid"></param>
    /// <returns></returns>
    public static EntityBase Creator(int gid)
    {
        return new EntitySkillSummon(gid);
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="gid"></param>
    public EntitySkillSummon(int gid)
    {
        m_gid = gid;
        m_entityType = (int)EntityType.EntitySkillSummon;
        Buff.BuffMgr.Instance.LoadObj(this);
    }

    /// <summary>
    /// 生命周期 刷新
    /// </summary>
    public override void OnUpdate(float dt)
    {
        LifeTimeOut(dt);
    }


    /// <summary>
    /// 数据刷新
    /// </summary>
    public void UpdateDataModel(SkillSummonVo vo)
    {
        m_configVo = vo;
        m_prefabId = m_configVo.prefabId;
        m_protoId = m_configVo.protoId;

        CreateDefaultModel();

        // IsModel picks the path: true uses URLConst.GetModel, false uses GetEffect, both keyed by
        // the prefab id as a string.
        if (m_configVo.IsModel)
            LoadRes(null, URLConst.GetModel(prefabId.ToString()));
        else
            LoadRes(null, URLConst.GetEffect(prefabId.ToString()));
    }

    /// <summary>
    /// 模型资源加载完成 事件 处理
    /// </summary>
    protected override void OnResLoaded()
    {
        // The name joins Group, Index, prefabId, entityType and gid with "#", e.g. 1, 4, 2001, 7,
        // 55 gives "1#4#2001#7#55".
        m_kMyGameObject.name = Group + "#"
            + Index + "#"
            + prefabId + "#"
            + entityType + "#"
            + gid;
        m_kMyTransform = gameObject.transform;

        m_kMyGameObject.SetActiveExt(true);

        // A collider puts the object on the model layer and adds a BoxCollider only when none is
        // held yet; otherwise it goes on the effect layer.
        if (m_configVo.HaveColider)
        {
            m_kMyGameObject.layer = LayerName.iModelLayer;
            if (m_kMyCollider == null)
            {
                m_kMyCollider = gameObject.AddComponent<BoxCollider>();
            }
        }
        else
        {
            m_kMyGameObject.layer = LayerName.iEffectLayer;
        }

		m_kPropsProxy = gameObject.GetComponent<PropsProxy>();
		if( m_kPropsProxy == null )
		{
			m_kPropsProxy = gameObject.AddComponent<PropsProxy>();
		}
        

        // Only model summons get rigidbody and shader checks, and the Body child's material
        // becomes the default body shader when that child exists.
        if (m_configVo.IsModel)//模型技能的时候
        {
            //刚体
            CheckRigidbody();
            CheckRenndererShader();

            GameObject body = m_kPropsProxy.GetGameObject("Body");
            if( body != null )
            {
                m_defaultBodyShader = new Buff.ShaderWrapper();
                m_defaultBodyShader.SetShader(body.renderer.material);
            }
        }
        
        

        ReleaseDefaultModel();

		m_kPropsProxy = gameObject.GetComponent<PropsProxy>();
		if( m_kPropsProxy == null )
		{
			m_kPropsProxy = gameObject.AddComponent<PropsProxy>();
		}

        //移动
        m_ModMove.Init(this);

        //动作
        m_ModAction = gameObject.GetComponent<ModAction>();
        if (m_ModAction == null)
        {
            m_ModAction = gameObject.AddComponent<ModAction>();
        }
        m_ModAction.SetOwner(this);
        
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

    public override void OnDieEnd(EntityBase killer = null, bool isDelay = true, uint delayTime = 200, bool isRelease = true)
    {
        // Passes every argument on except isDelay, forced to false whatever the caller gives.
        base.OnDieEnd(killer, false, delayTime, isRelease);
    }
}
