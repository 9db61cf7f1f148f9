/*
 * Runs a collectable scene object that shows an interaction icon while the main role stands close
 * and reacts to interaction according to its configured get event. Every 0.1 seconds of
 * accumulated update time it checks the distance, showing the NPC dialogue within 2 units and
 * hiding it when the role walks away. Interaction either sends an interaction message on
 * non-judging exact-sync clients or, locally, dies, casts the configured skill or raises a
 * mechanism-touched scene event. Death records the object as dead in the scene and hides the
 * dialogue.
 */
using System;
using UnityEngine;
using Newbie;
using Helper;
using Engine;
using Engine.Utility;
using ArpgDebug;
using AI;
using ZS1000.Proto;
using Buff;
using CameraManager;

public class EntityCollect : EntityBase
{
    private const float CHECK_DISTANCE = 2f;
    private const string CLICK_ICON = "StarS";
    private const float CHECK_CD = 0.1f;

    private CollectVo m_ConfigVo;

    public static EntityBase Creator(int gid) { return new EntityCollect(gid); }

    private float m_UpdateTime = 0f;
    private bool m_IsDialogShow = false;

    /// <summary>
    /// 构造
    /// </summary>   
    public EntityCollect(int gid)
    {
        m_gid = gid;
        m_entityType = (int)eEntityType.COLLECT;
    }

    /// <summary>
    /// 帧更新
    /// </summary>
    public override void OnUpdate(float dt)
    {
        if (IsUnAvailable()) return;

        m_UpdateTime += dt;
        // The timer resets only once it passes CHECK_CD, so with 0.03-second frames the check runs
        // on the fourth frame (0.12 > 0.1).
        if (m_UpdateTime > CHECK_CD)
        {
            m_UpdateTime = 0f;
            if (Vector3.Distance(EntityMainRole.Instance.position, position) < CHECK_DISTANCE)
            {
                NpcManager.Instance.ShowNpcDialogue(this, CLICK_ICON, m_ConfigVo.icoHeight);
                // Leaving the timer at CHECK_CD means any positive dt on the next frame passes the
                // check, so the dialogue call repeats every frame while the role stays in range.
                m_IsDialogShow = true;
                //这里需要更新, 因为npcManager需要一直更新模型的动画帧
                m_UpdateTime = CHECK_CD;
            }
            else if (m_IsDialogShow)
            {
                // Hiding happens once per exit, because the flag records that this object showed
                // the dialogue.
                NpcManager.Instance.SetActive(false);
                m_IsDialogShow = false;
            }
        }
    }

    /// <summary>
    /// Replaces the base AddUpdate with a method that does nothing.
    /// </summary>
    protected override void AddUpdate(bool isAdd = true)
    {

    }

    /// <summary>
    /// 通用道具实体创建器（调用该方法创建道具实体）
    /// </summary>
    /// <param name="collectVo">数据配置</param>
    public void UpdateDataModel(CollectVo collectVo)
    {
        m_ConfigVo = collectVo;
        m_prefabId = collectVo.prefabid;
        m_protoId = collectVo.protoid;
        CreateDefaultModel();
        LoadRes();
    }

    /// <summary>
    /// 初始化模型，并加shader
    /// </summary>
    protected override void OnResLoaded()
    {
        // The base load handler is not called here; naming, layer, animator, shader and
        // default-model cleanup are done directly instead.
        m_kMyGameObject.name = Group + "#" + Index + "#" + prefabId + "#" + entityType + "#" + gid;
        m_kMyTransform = gameObject.transform;

        if (gameObject.layer != LayerName.iModelLayer)
        {
            gameObject.layer = LayerName.iModelLayer;
        }

        //处理模型替换后的数据
        CheckAnimator();
        CheckRenndererShader();

        ReleaseDefaultModel();

        m_kPropsProxy = gameObject.GetComponent<PropsProxy>();
        if (m_kPropsProxy == null)
        {
            m_kPropsProxy = gameObject.AddComponent<PropsProxy>();
        }

        // The body's starting shader is captured only when a child named Body exists.
        GameObject bodyGo = m_kPropsProxy.GetGameObject("Body");
        if (bodyGo != null)
        {
            m_defaultBodyShader = new ShaderWrapper();
            m_defaultBodyShader.SetShader(bodyGo.renderer.material);
        }
    }

    /// <summary>
    /// 通知与实体交互
    /// </summary>
    /// <param name="entity">交互入口</param>
    public override void OnInteractive(EntityBase entity, bool isDelay = true)
    {
        // Scene-callback objects return before any sync handling.
        if (m_ConfigVo.getEvent == (int)CollectGetEvent.CGE_SCENE_CALLBACK)
        {
            DoSceneCallBack(entity);
            return;
        }

        // A non-judging client in an exact-sync scene only sends the interaction message; touch
        // triggers still fire locally, while item and skill events are not handled on this client.
        if (Scene != null && Scene.ExactSync && !EntityMainRole.Instance.IsJudge)
        {
            Proto_C2S_Scene_Obj_interactive proto = new Proto_C2S_Scene_Obj_interactive();
            proto.rType = (sbyte)ObjInteractiveType.INTERACT_MECHANISM;
            proto.gid = m_gid;
            NetSocketManager.Instance.SendMessage(proto);
            if (m_ConfigVo.getEvent == (int)CollectGetEvent.CGE_TOUCH_TRIGGER)
            {
                DoTouchTrigger(entity);
            }
        }
        else
        {
            switch ((CollectGetEvent)m_ConfigVo.getEvent)
            {
                case CollectGetEvent.CGE_GET_ITEM:
                    DoDropItem(entity);
                    break;
                case CollectGetEvent.CGE_USE_SKILL:
                    DoUseSkill(entity);
                    break;
                case CollectGetEvent.CGE_TOUCH_TRIGGER:
                    DoTouchTrigger(entity);
                    break;
            }
        }
    }

    private void DoDropItem(EntityBase entity)
    {
        AniDie();
    }

    private void DoUseSkill(EntityBase entity)
    {
        UseSkill(m_ConfigVo.GetSkillId(), m_ConfigVo.GetSkillLv(), camp);
    }

    private void DoTouchTrigger(EntityBase entity)
    {
        Trigger.TriggerEventContext ctx = new Trigger.TriggerEventContext();
        // The scene event receives the entity index as mechanismId, the spawn position and the
        // interacting entity.
        ctx.SetParam("mechanismId", (object)this.Index);
        ctx.SetParam("pos", this.position);
        ctx.SetParam("trigger", entity);
        Scene.HandleEvent(Trigger.TriggerEvent.MechanismTouched, ctx);
    }

    private void DoSceneCallBack(EntityBase entity)
    {

    }

	public Collider collider
	{
		get { return null; }
	}


    public Vector3 position
    {
        // Returns the spawn position rather than the transform's position.
        get { return m_bornPos; }
    }

	public override bool CanFindOut()
	{
	    return false;
	}

	public override bool CanBeAttacked()
	{
		return false;
	}

    /// <summary>
    /// Entity死亡效果处理\n
    /// </summary>
    /// <param name="isDoDieAction">是否需要调用死亡效果</param>
    public override void AniDie(EntityBase killer = null, bool isDoDieAction = true)
    {
        // Records the death under the entity index, then hides the dialogue and clears its flag so
        // OnUpdate does not hide it again.
        Scene.RecordObjDead(m_index);
        NpcManager.Instance.SetActive(false);
        m_IsDialogShow = false;
        base.AniDie(killer, false);
    }

    public override void OnDieEnd(EntityBase killer = null, bool isDelay = true, uint delayTime = 200, bool isRelease = true)
    {
        // Ends death immediately, with no delay and a delay time of 0.
        base.OnDieEnd(killer, false, 0, isRelease);
    }
}
