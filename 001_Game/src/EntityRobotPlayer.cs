/*
 * Defines a movement snapshot type and an AI-driven robot player. The robot keeps a skill-to-level
 * table filled by SetSkillInfoList. ResetAISkill uses that table to fill its AI memory after
 * InitAI pushes the arena AI. BeforeUpdateDataModel saves the current placement and drops the
 * placeholder model so the model can be rebuilt. When the robot's death ends, the current scene's
 * mission is completed.
 */
using System.Collections.Generic;
using Buff;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Movement state at a server tick: direction, start position and move type.
/// </summary>
public class MovementInfo
{
    public Vector3 moveDirection;
    public Vector3 startPosition;
    public int serverTick;
    public sbyte moveType;

    public MovementInfo(int tick)
    {
        moveDirection = Vector3.zero;
        startPosition = Vector3.zero;
        serverTick = tick;
        moveType = 0;
    }
    /// <summary>
    /// Stop snapshot: zero direction at the given position, with move type MOVE_STOP.
    /// </summary>
    public void Reset(float px, float py, float pz, int tick)
    {
        moveDirection = Vector3.zero;
        startPosition.x = px;
        startPosition.y = py;
        startPosition.z = pz;
        serverTick = tick;
        moveType = (int)Proto.MOVE_TYPE.MOVE_STOP;
    }
    
    public void Reset(sbyte mtype, float mx, float mz, float px, float py, float pz, int tick)
    {
        moveDirection.x = mx;
        // The direction is kept on the horizontal plane.
        moveDirection.y = 0;
        moveDirection.z = mz;
        startPosition.x = px;
        startPosition.y = py;
        startPosition.z = pz;
        serverTick = tick;
        moveType = mtype;
    }
}

public class EntityRobotPlayer : EntityPlayer
{
    private Vector3 m_vec3BornPos;
    private Vector3 m_vec3BornForward;
    private Dictionary<int, int> m_skillInfoDic;
    public EntityRobotPlayer(int gid)
    {
        m_gid = gid;
        m_entityType = (int)VoBase.ENTITY_TYPE.ROBOT_PLAYER;
        Buff.BuffMgr.Instance.LoadObj(this);
        m_skillInfoDic = new Dictionary<int, int>();
    }
    public static EntityBase Creator(int gid)
    {
        return new EntityRobotPlayer(gid);
    }

    public override void UpdateDataModel(Proto_p_human_obj_view_info info)
    {
        base.UpdateDataModel(info);
    }

    public void BeforeUpdateDataModel()
    {
        // The transform must still exist here; position and forward are read before the references
        // are cleared.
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
            // If a skill id appears twice, the last level listed wins.
            m_skillInfoDic[skInfo.skillId] = (int)skInfo.lv;
        }
    }

    public void OnDataInitiated()
    {

    }
    protected override void InitAI()
    {
        PushAI(AIMgr.Instance.CreateAI_JJC());
        //已经放了技能之后再构建可用技能序列，否则没有主动技能可用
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
        // Adds the default skill first and marks it as default, then every skill of the current
        // weapon's equip position.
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
        // Passes isRelease false so the robot is not released, then completes the mission with
        // true.
        base.OnDieEnd(killer, isDelay, delayTime, false);
        SceneController.Instance.CurrentScene.MissionComplete(true);
    }

}
