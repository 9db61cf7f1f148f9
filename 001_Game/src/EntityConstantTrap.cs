/*
 * Places a trap that keeps casting one configured skill, at one level and for its own camp, at a
 * fixed interval from its config. It cannot be found or attacked, and it always reports itself as
 * not dead.
 */
using UnityEngine;
using Engine;
using Newbie;
using AI;
using Buff;
using Module;

public class EntityConstantTrap : EntityBase
{
    private ConstantTrapVo dataVo;

    private float m_fInterval;
    private int m_iSkillId;
    private int m_iSkillLv;

    private float m_fLastReleaseTime = 0f;

    /// <summary>
    /// 构造
    /// </summary>    
    public EntityConstantTrap(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.CONSTANT_TRAP;
    }

    /// <summary>
    /// 通用建筑实体创建器（调用该方法创建建筑实体）
    /// </summary>
    /// <param name="gid">唯一id</param>  
    public static EntityBase Creator(int gid) { return new EntityConstantTrap(gid); }

    /// <summary>
    /// 更新数据模型
    /// </summary> 
    public void UpdateDataModel(ConstantTrapVo vo)
    {
        dataVo = vo;

        m_fInterval = vo.interval;
        m_iSkillId = vo.skillId;
        m_iSkillLv = vo.skillLv;
        m_prefabId = vo.prefabId;
        CreateDefaultModel();
        LoadRes();
    }

    /// <summary>
    /// 实体帧更新
    /// </summary>
    /// <param name="dt">与上一帧的时间间隔</param>
    public override void OnUpdate(float dt)
    {
        base.OnUpdate(dt);

        // The check is in game seconds: with an interval of 2, a cast at 10.0 allows the next one
        // from 12.0. Because the last time starts at 0, the first cast happens as soon as game
        // time reaches the interval.
        if (Time.time - m_fInterval >= m_fLastReleaseTime)
        {
            m_fLastReleaseTime = Time.time;
            UseSkill(m_iSkillId, m_iSkillLv, camp);
        }
    }

    public override bool CanFindOut()
    {
        return false;
    }

    // 是否可以被该方攻击
    public override bool CanBeAttacked()
    {
        return false;
    }

    // 是不是已经死亡（无法攻击）
    public override bool isDead
    {
        get { return false; }
    }
}
