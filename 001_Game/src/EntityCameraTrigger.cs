/*
 * Moves the camera when the main role first walks into a rectangular area on the ground. Once the
 * model has loaded, the rectangle's half sizes come from the transform's local scale. Each update
 * then tests the role's position against that rectangle in the trigger's own ground-plane axes. On
 * the first hit it starts tweens of distance, field of view, both angles and focus offset over the
 * configured time. It makes the same values the camera's defaults, then dies at once without a die
 * action, so it fires only once.
 */
using UnityEngine;
using Engine;
using Newbie;
using AI;
using Buff;
using Module;
using CameraManager;

public class EntityCameraTrigger : EntityBase
{
    private CameraTriggerVo voData;

    private float m_fTriggerHalfWidth;
    private float m_fTriggerHalfLength;

    /// <summary>
    /// Set on the first hit and never cleared here, which keeps the tweens from restarting on later
    /// frames.
    /// </summary>
    private bool m_bIsTriggered = false;
    private bool m_bResIsLoaded = false;

    /// <summary>
    /// 构造
    /// </summary>    
    public EntityCameraTrigger(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.MECHANISM;
    }

    /// <summary>
    /// 通用建筑实体创建器（调用该方法创建建筑实体）
    /// </summary>
    /// <param name="gid">唯一id</param>  
    public static EntityBase Creator(int gid) { return new EntityCameraTrigger(gid); }

    /// <summary>
    /// 更新数据模型
    /// </summary> 
    public void UpdateDataModel(CameraTriggerVo vo)
    {
        voData = vo;
        m_prefabId = voData.prefabId;
        CreateDefaultModel();
        LoadRes();
    }

    /// <summary>
    /// 模型异步加载后回调
    /// </summary>
    protected override void OnResLoaded()
    {
        base.OnResLoaded(); //调用父类的onResLoaded

        m_bResIsLoaded = true;

        // Local X is the trigger's length and local Z its width; a scale of 6 by 4 gives half
        // length 3 and half width 2.
        m_fTriggerHalfWidth = transform.localScale.z / 2.0f;
        m_fTriggerHalfLength = transform.localScale.x / 2.0f;
    }

    /// <summary>
    /// 实体帧更新
    /// </summary>
    /// <param name="dt">与上一帧的时间间隔</param>
    public override void OnUpdate(float dt)
    {
        if (m_bIsTriggered == false)
        {
            if (MainRoleIsInTriggerArea())
            {
                FbCamera fbCamera = CameraManager.CameraMgr.Instance.CameraCtrl;
                fbCamera.MagnitudeTweening(voData.TargetMagnitude, voData.eplased);
                fbCamera.FOVTweening(voData.TargetFOV, voData.eplased);
                fbCamera.HorizontalAngleTweening(voData.TargetHorizontalAngle, voData.eplased);
                fbCamera.VerticalAngleTweening(voData.TargetVerticalAngle, voData.eplased);
                fbCamera.FocusPointOffsetTweening(voData.TargetOffset, voData.eplased);

                fbCamera.SetDefaultValueByCameraTriggerVo(voData);

                m_bIsTriggered = true;

                AniDie();
            }
        }
    }

    private bool MainRoleIsInTriggerArea()
    {
        // This also covers the unloaded case where both half sizes are still 0, and it guards a
        // missing or unloaded main role.
        if (m_bResIsLoaded == false
                || EntityMainRole.Instance == null
                || EntityMainRole.Instance.IsLoaded == false)
        {
            return false;
        }

        // Heights are dropped so only the horizontal offset from the trigger to the role counts.
        Vector3 vToPlayerDir = new Vector3(EntityMainRole.Instance.position.x, 0, EntityMainRole.Instance.position.z)
                             - new Vector3(position.x, 0, position.z);

        Vector2 vRightDir = new Vector2(transform.right.x, transform.right.z);
        Vector2 vForwardDir = new Vector2(transform.forward.x, transform.forward.z);
        Vector2 vToPlayer = new Vector2(vToPlayerDir.x, vToPlayerDir.z);

        //局部坐标系
        float projRight = Vector2.Dot(vToPlayer, vRightDir.normalized);
        float projForward = Vector2.Dot(vToPlayer, vForwardDir.normalized);

        // The two dot products against the normalized right and forward axes give the role's
        // offset in the trigger's own frame, so a rotated trigger is tested along its own sides.
        Vector2 projOnLocal = new Vector2(projRight, projForward);
        // Bounds are strict: with half length 3, a role exactly 3 units to the right is outside.
        if (Mathf.Abs(projOnLocal.x) < m_fTriggerHalfLength && 
            Mathf.Abs(projOnLocal.y) < m_fTriggerHalfWidth)
        {
            return true;
        }
        else
        {
            return false;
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

    public override void AniDie(EntityBase killer = null, bool isDoDieAction = true)
    {
        base.AniDie(killer, false);
    }

    /// <summary>
    /// 死亡动画结束
    /// </summary> 
    public override void OnDieEnd(EntityBase killer = null, bool isDelay = true, uint delayTime = 200, bool isRelease = true)
    {
        base.OnDieEnd(killer, false, delayTime, isRelease);
    }
}
