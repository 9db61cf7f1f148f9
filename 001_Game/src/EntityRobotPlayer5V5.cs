/*
 * Sets up the same kind of robot as the arena robot, but with the 5V5 AI and with respawning. Each
 * time its death ends, a repeating timer counts up to a respawn time that grows with the death
 * count. It then moves the robot to its born position and revives it. The respawn values come from
 * the current scene, read as SceneTower5V5.
 */
using System.Collections.Generic;
using GameLogic.Match3v3;
using UnityEngine;

public class EntityRobotPlayer5V5 : EntityPlayer
{
    private Vector3 m_vec3BornPos;
    private Vector3 m_vec3BornForward;
    /// <summary>
    /// Number of deaths so far; the value before the increment sets the respawn penalty.
    /// </summary>
    private int m_DeadCount = 0;
    /// <summary>
    /// Id of the pending respawn timer; it is cleared before a new one starts, so only one runs.
    /// </summary>
    private int m_RelifeTimeOutId;
    private Dictionary<int, int> m_skillInfoDic;
    public EntityRobotPlayer5V5(int gid)
    {
        m_gid = gid;
        m_entityType = (int)VoBase.ENTITY_TYPE.ROBOT_PLAYER_5V5;
        Buff.BuffMgr.Instance.LoadObj(this);
        m_skillInfoDic = new Dictionary<int, int>();
    }
    public static EntityBase Creator(int gid)
    {
        return new EntityRobotPlayer5V5(gid);
    }

    public override void UpdateDataModel(Proto_p_human_obj_view_info info)
    {
        base.UpdateDataModel(info);
    }

    public void BeforeUpdateDataModel()
    {
        m_vec3BornPos = m_kMyTransform.position;
        m_vec3BornForward = m_kMyTransform.forward;
        Object.Destroy(m_kDefaultGO);
        m_kDefaultGO = null;
        m_kMyGameObject = null;
        m_kMyCollider = null;
        m_kMyTransform = null;
    }

    public void SetSkillInfoList(List<Proto_skillInfo> info)
    {
        m_skillInfoDic.Clear();
        for (var i = 0; i < info.Count; i++)
        {
            var skInfo = info[i];
            m_skillInfoDic[skInfo.skillId] = (int)skInfo.lv;
        }
    }

    public void OnDataInitiated()
    {

    }
    protected override void InitAI()
    {
        // ResetAISkill runs after the AI is pushed because it needs the AI memory.
        PushAI(AIMgr.Instance.CreateAI_5V5());
        ResetAISkill();
    }

    /// <summary>
    /// 重置AI可释放技能
    /// </summary>
    public override void ResetAISkill()
    {
        AIMemory memory = GetAIMemory();
        if (memory == null)
        {
            return;
        }
        memory.ClearAvailibleSkill();
        int iSkillId = 0;
        int iSkillLevel = 0;
        float fRange = 0;
        GetDefaultSkillInfo(out iSkillId, out iSkillLevel, out fRange);
        memory.AddAvailibleSkill(iSkillId, iSkillLevel);
        memory.SetToDefaultSkill();
        WeaponVo weaponVo = DataEntry.weaponModel.GetWeaponConfig(m_WeaponId);
        if (weaponVo != null)
        {
            int roleLevel = DataEntry.roleModel.Lv;
            var skillList = DataEntry.skillRoleModel.GetEposSkillList(ProtoId, weaponVo.epos);
            for (int i = 0; i < skillList.Count; i++)
            {
                iSkillId = skillList[i];
                //3V3换武器时AI技能使用最低等级
                if (!m_skillInfoDic.TryGetValue(iSkillId, out iSkillLevel))
                {
                    iSkillLevel = 1;
                }
                memory.AddAvailibleSkill(iSkillId, iSkillLevel);
            }
        }
    }

    public override void OnDieEnd(EntityBase killer = null, bool isDelay = true, uint delayTime = 200, bool isRelease = true)
    {
        base.OnDieEnd(killer, isDelay, delayTime, false);
        SceneTower5V5 scene = SceneController.Instance.CurrentScene as SceneTower5V5;

        var resurTime = scene.GetResurTime();
        var resurMaxTime = scene.GetResurMaxTime();

        float rimPower = 0;
        float relifeTime = 0;
        float resurRatio = scene.GetResurRatio();
        // For example, resurTime 5, ratio 2 and two earlier deaths give 2 * 2 + 5 = 9, which is
        // cut to 8 if the max is 8; the first death uses 0 * ratio, so just resurTime.
        relifeTime = (m_DeadCount) * resurRatio + resurTime;
        if (relifeTime > resurMaxTime)
            relifeTime = resurMaxTime;
        m_DeadCount++;
        SingletonMonoBehaviour<GlobalTimer>.Instance.ClearTimer(m_RelifeTimeOutId);
        m_RelifeTimeOutId = SingletonMonoBehaviour<GlobalTimer>.Instance.AddTimer(1000, () =>
        {
            // Counter captured by the closure, one per death; each firing of the 1000 timer adds
            // 1, so relifeTime is counted in firings, and a value of 1 or less revives on the
            // first firing.
            rimPower++;
            if (rimPower >= relifeTime)
            {
                SingletonMonoBehaviour<GlobalTimer>.Instance.ClearTimer(m_RelifeTimeOutId);
                position = BornPos;
                ReLife();
            }
        });
    }
}
