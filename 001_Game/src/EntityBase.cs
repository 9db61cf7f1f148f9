/*
 * Shared base for game-world entities. It owns the loaded model and its Unity components, and
 * keeps fight attributes in three parallel arrays: fixed, percent and final. It also runs a stack
 * of AI behaviours, tracks a set of ETB statuses whose highest value drives action playback, and
 * scripts motion for hit-back, hit-fly, floating, gravity pull and falling to ground. The
 * constructor builds the skill, move, buff and born-effect helpers, and LoadRes then fetches the
 * model asynchronously. OnResLoaded wires components, AI stack and memory, ModMove and ModAction,
 * so AI, action and motion calls only work after it has run. OnUpdate advances all of this each
 * frame. Death runs AniDie, then OnDieEnd, then a timed dissolve, then Release, which returns the
 * model to the cache; Reset(gid) prepares the pooled instance for reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FSM;
using Engine;
using AI;
using Buff;

public class EntityBase : EventDispatcher
{
	public enum BODY_TYPE
	{
		MACHINE=1,
		FLESH=2    
	}	
	public BODY_TYPE bodyType=BODY_TYPE.MACHINE;
	
	public delegate void ON_MODEL_LOAD_FINISH( EntityBase kEntity, bool bSucceed );
	public delegate void SkillCallBack1();
	public delegate void SkillCallBack2( int t );
    /// <summary>
    /// Largest step, in degrees, that RotateOneFrame moves toward its target angle in one call.
    /// </summary>
    public const float ROTATION_SPEED = 25f;
    /// <summary>
    /// Fixed AI step in seconds. OnUpdate adds dt to an accumulator and runs at most one step per
    /// frame, keeping the remainder: a 0.1 s frame runs one step and carries 0.075 s into the next
    /// frame.
    /// </summary>
    private const float CONST_AI_TIMER = 0.025f;
    /// <summary>
    /// Buff ids created together by UpdateFinalAttr when the armor of an entity that is neither a
    /// player nor the main role drops to zero.
    /// </summary>
    private const int CONST_BUFF_ID_POJIA_1 = 18;
    private const int CONST_BUFF_ID_POJIA_RECOVER = 19;
    private const int CONST_BUFF_ID_POJIA_2 = 21;
    private const int CONST_BUFF_ID_POJIA_3 = 22;
    /// <summary>
    /// Armor regeneration used by UpdateArmor: no regeneration until 2 s after the last hit, then
    /// one tick every 1 s adding 2% of max armor. With 500 max armor that is 10 per tick, capped at
    /// the missing amount.
    /// </summary>
    private const float CONST_ARMOR_RECOVER_WAIT_TIME = 2f;
    private const float CONST_ARMOR_RECOVER_INTERVAL = 1f;
    private const float CONST_ARMOR_RECOVER_PERCENTVAL = 0.02f;   //护盾每秒恢复percent为最大值percent,*percentVal的比例
	/// <summary>
	/// Time accumulated toward the next fixed AI step.
	/// </summary>
	private float m_aiTimerCounter = 0;
	
	public float face;
	/// <summary>
	/// Seconds left before LifeTimeOut forces AniDie; zero or less means no limit.
	/// </summary>
	public float lifetime;
	
	/// <summary>
	/// Set by Release and cleared by Reset. It makes a second Release return at once and makes
	/// IsUnAvailable report true.
	/// </summary>
	protected bool	m_isReleased = false;
	
	/// <summary>
	/// True from the end of OnResLoaded until Release. SyncSkill ignores remote skills while it is
	/// false.
	/// </summary>
	protected bool m_isLoaded;
	
	/// <summary>
	/// Index and group form part of the GameObject name. Index is also the key passed to the scene
	/// on death and removal.
	/// </summary>
	protected int	m_index;
	protected int	m_group;
	protected int	m_protoId;
	
	/// <summary>
	/// Where CreateDefaultModel places the placeholder.
	/// </summary>
	protected Vector3 m_bornPos;
	/// <summary>
	/// While true, CanDoAI refuses AI steps and both CanBeAttacked overloads return false.
	/// </summary>
	protected bool		m_IsBorning;
	
	/// <summary>
	/// Passed to BornEffect.Active when the born effect is shown.
	/// </summary>
	protected int 	m_Intype = 0;
	
	/// <summary>
	/// Turn-rate factor for RotationUpdate, which lerps by dt times this times 2.5. At 60 frames
	/// per second each frame closes about 34% of the remaining angle.
	/// </summary>
	protected float		m_rotation_spd = 8.218407f;
	///移动速度
	protected float		m_moveSpeed = 0.5f;
	///角色控制器
	protected CharacterController 	m_kCC;
	///自己对应gameObject
	protected GameObject				m_kMyGameObject;
	///自己对应的transform
	protected Transform					m_kMyTransform;
	///自己对应的碰撞体
	protected Collider					m_kMyCollider;
	/// <summary>
	/// Not null only between CreateDefaultModel and ReleaseDefaultModel or Release. While set,
	/// m_kMyGameObject and m_kMyTransform point at it.
	/// </summary>
	protected GameObject 				m_kDefaultGO = null; //占位符参数;

	///动画组驱动输出函数接口
	protected AnimatorWrap	m_kAnimatorWrap;
	///实体类型

	protected int m_entityType;
    /// <summary>
    /// Model path used to load; Release hands the model back to IzModelCache under the same path.
    /// </summary>
    protected string m_strURL;
	
	public bool showBuffStatusEffect = false;
	public bool showBuffFootStatusEffect = false;
	
	///属性
	protected int m_lev;
	protected int m_gid;
	protected int m_prefabId;
	protected int m_camp;
	/// <summary>
	/// Stored by Attack and cleared by Reset; nothing else here reads it.
	/// </summary>
	protected object m_objTarget;

	public bool IsPlayerAimMode
	{
		get
		{
			return m_isPlayerAimMode;
		}
		set
		{
			m_isPlayerAimMode = value;
		}
	}
	
	///启动和关闭自动寻路
	protected NavMeshAgent m_kNavMeshAgent;
	
	///武器节点
	protected Transform m_kWeaponTrans;
	///武器节点的复制件
	protected Transform m_kWeaponCopyTrans;
	
	///激光瞄准镜节点
	protected Transform m_kLaserScopeTrans;
	///对话框节点
	protected Transform m_kDiaLogueTrans;
	///头顶节点
	protected Transform m_kHeadTrans;
	///道具代理 有一种物体渲染和动画有关系 有一种没有
	protected PropsProxy m_kPropsProxy;
	///渲染器对象
	protected Renderer m_kRenderer;
	///有限状态机
	protected StateMachine m_kStateMachine;
	
	///所在的场景对象
	protected SceneBase m_scene;
	///AI相关
	protected Stack<AIBase> m_AIStack;
	protected bool			m_IsInAIStatus;
	protected AIMemory 		m_AIMemory;

    /// <summary>
    /// Fight attributes indexed by FIGHT_STAT id, 26 slots each. Final equals fixed times (1 +
    /// percent), clamped at zero, except HP, which lives only in the final array. The two init
    /// arrays keep the values given to InitEntityAttrs so ReLife can restore them.
    /// </summary>
    [System.NonSerialized]
    protected float[] m_AttrFixed = new float[26];
    [System.NonSerialized]
    protected float[] m_AttrPercent = new float[26];
    [System.NonSerialized]
    protected float[] m_AttrFinal = new float[26];
    [System.NonSerialized]
    protected float[] m_initFixAttrs = new float[26];
    [System.NonSerialized]
    protected float[] m_initPerAttrs = new float[26];
    
	///----------------------------------------
	//优先级如下： [0056死亡][0055眩晕][0052被击退][0053被击倒][0054被击飞][0051瘫痪][0050后摇][0049技能][0000正常状态] 优先级由上至下降序
	protected Dictionary<int, bool> m_ETBStatusDic = new Dictionary<int, bool>();
	protected int m_ETBStatus = 0; //当前状态
	/// <summary>
	/// Deny counter per skill type; a type is denied while its count is above zero. Type -1 also
	/// blocks moving and turning, and type -1 and type -2 both block every skill in CanUseSkill.
	/// </summary>
	protected Dictionary<int, int> m_denySkillType = new Dictionary<int, int>();
	protected int m_denyBuffType = 0;
	
	/// <summary>
	/// Time of the last AI aim; IsAIAiming stays true for 1.25 s after it.
	/// </summary>
	protected float m_lastAutoAimTime = 0f;
	protected bool m_isPlayerAimMode = false;

    /// <summary>
    /// 技能控制
    /// </summary>
    public SkillCtrl SkillCtrl;
	EntityBornEffect BornEffect;
	
	/// <summary>
	/// Unnormalized vector from this entity to the last AI aim point; RotationUpdate turns toward
	/// it while IsAIAiming holds.
	/// </summary>
	protected Vector3		m_autoAimDirection;
	
	protected UGUIHud.Hud  			m_kHud;
	/// <summary>
	/// Running total of damage numbers shown on this entity's HUD.
	/// </summary>
	protected int m_damageCount = 0;

	public bool isAcitve = true;
	
	public Animator m_kAnimator;

    /// <summary>
    /// 移动控制
    /// </summary>
    protected ModMove m_ModMove;
    /// <summary>
    /// 动作控制
    /// </summary>
    protected ModAction m_ModAction;
    /// <summary>
    /// 要对话的NPC
    /// </summary>
    public EntityNPC m_targetNpc;

    public int skillSpreadType = 0;

    /// <summary>
    /// Shader found on the model at load time; ResetMeshRenderer puts it back after a dissolve,
    /// falling back to ModelShader when none was recorded.
    /// </summary>
    private Shader oldShader;
    /// <summary>
    /// Scratch hit shared by IsOnNavmesh and GetVerticalPos.
    /// </summary>
    private NavMeshHit m_tmphit;
    private float aniSpeedRecoverTime = 0f;
    /// <summary>
    /// Server tick of the last cast or synced skill. RotationUpdate keeps facing the target for 333
    /// ticks after it.
    /// </summary>
    private int m_lastSkillTick = 0;

    /// <summary>
    /// Filled in OnResLoaded from the model's "Body" object and cleared by Release.
    /// </summary>
    protected Buff.ShaderWrapper m_defaultBodyShader = null;
    public Buff.ShaderWrapper DefaultBodyShader
    {
        get { return m_defaultBodyShader; }
        set { m_defaultBodyShader = value; }
    }
    protected Buff.ShaderWrapper m_defaultHeadShader = null;
    public Buff.ShaderWrapper DefaultHeadShader
    {
        get { return m_defaultHeadShader; }
        set { m_defaultHeadShader = value; }
    }

	/// <summary>
	/// Runs before any model exists. It builds the helpers that persist across pooling: a SkillCtrl
	/// bound to this entity, a ModMove (whose Init waits for OnResLoaded), the formation book and
	/// the born effect. It also registers the entity with BuffMgr.
	/// </summary>
	public EntityBase()
	{
		this.m_isReleased = false;
        this.m_moveSpeed = 0.5f;
		this.m_aiTimerCounter = 0;

		m_ETBStatus = 0;
		
		m_lastAutoAimTime = 0f;
		m_isPlayerAimMode = false;
		
		this.m_IsBorning = false;
		
		SkillCtrl = new SkillCtrl();
		SkillCtrl.Init(this);

        this.lifetime = 0;
        this.m_denyBuffType = 0;
        this.skillSpreadType = 0;
        m_rotation_deny_by_skill = false;

        Buff.BuffMgr.Instance.LoadObj(this);

        m_skillCDRateDic = new Dictionary<int, float>();
        m_ModMove = new ModMove();

        m_fomatPosBook = new Dictionary<KeyValuePair<float, float>, Dictionary<int, int>>();

        BornEffect = new EntityBornEffect(this);
	}

    /// <summary>
    /// When set, AniDie records this entity as the scene's m_theLastOne.
    /// </summary>
    public bool m_isTheEndOne = false;
    public StateMachine FSM
    {
        get { return m_kStateMachine; }
    }
	
	public CharacterController GetCharacterController()
	{
		return m_kCC;
	}
	
	public SceneBase Scene
	{
		get { return m_scene; }
		set { m_scene = value; }
	}
	
	/// <summary>
	/// Prepares a pooled entity for reuse under a new gid. It clears runtime attributes, statuses,
	/// target, deny counters, CD rates and formation slots, then registers with BuffMgr again. The
	/// init attribute arrays are not cleared, so they keep earlier values until InitEntityAttrs
	/// rewrites them.
	/// </summary>
	public virtual void Reset(int gid)
	{	
		this.m_gid		 = gid;
		
		m_isReleased = false;

		m_ETBStatus = 0;
		
		Array.Clear(m_AttrFixed, 0, m_AttrFixed.Length);
		Array.Clear(m_AttrPercent, 0, m_AttrPercent.Length);
		Array.Clear(m_AttrFinal, 0, m_AttrFinal.Length);
		m_ETBStatusDic.Clear();
		
		m_objTarget 	 = null;
		m_isNavMoing = false;
		
		// A disabled agent is re-enabled only when its path status is not PathInvalid.
		if (m_kNavMeshAgent != null && !m_kNavMeshAgent.enabled)
		{
			if( m_kNavMeshAgent.pathStatus != NavMeshPathStatus.PathInvalid )
				m_kNavMeshAgent.enabled = true;
		}		
		
		inAir = false;
		ingravity = false;
		
		m_IsBorning = false;
		
		lifetime = 0;
        Buff.BuffMgr.Instance.LoadObj(this);

        m_inVisibleCount = 0;
		m_skillCDRateDic.Clear();

        m_denySkillType.Clear();
        m_fomatPosBook.Clear();

        if (m_ModMove != null)
        {
            m_ModMove.Reset();
        }

        skillSpreadType = 0;
        m_rotation_deny_by_skill = false;
	}

	public virtual void Attack(object objTarget)
	{
		m_objTarget 	 = objTarget;
	}

	/// <summary>
	/// 创建占位的默认模型
	/// </summary>
	public virtual void CreateDefaultModel()
	{
		m_kDefaultGO = DefaultModelPools.GetGameObject();
		m_kDefaultGO.name = ("Default Model#" + entityType + "|" + gid );
		m_kMyGameObject = m_kDefaultGO;
		
		m_kMyTransform = m_kDefaultGO.transform;
		m_kMyCollider = m_kDefaultGO.GetComponent<Collider>();
		if (m_kMyCollider == null)
		{
			m_kMyCollider = m_kDefaultGO.AddComponent(typeof(BoxCollider)) as Collider;
		}
		m_kMyCollider.isTrigger = true;
		
		m_kMyTransform.position = BornPos; 
		SetFace(new Vector3(0.0f, 0.0f, 1.0f));
		
		EntityManager.Instance.SetEntityGameObject(m_kDefaultGO, this);
	}

    /// <summary>
    /// Called from OnResLoaded after m_kMyTransform already points at the real model. It copies the
    /// placeholder's parent, local position and facing onto the model, moves the EntityManager
    /// mapping to the model and recycles the placeholder. Running it before that reassignment would
    /// copy the placeholder onto itself.
    /// </summary>
    protected virtual void ReleaseDefaultModel()
	{
		if (m_kDefaultGO != null)
		{
			m_kMyTransform.parent = m_kDefaultGO.transform.parent;
			m_kMyTransform.localPosition = m_kDefaultGO.transform.localPosition;
			
			m_kMyTransform.forward = m_kDefaultGO.transform.forward;
			
			EntityManager.Instance.RemoveEntityGameObject(m_kDefaultGO);
			EntityManager.Instance.SetEntityGameObject(this.gameObject, this);
			
			DefaultModelPools.RecycleGameObject(m_kDefaultGO);
			m_kDefaultGO = null;
		}
	}


	/// <summary>
	/// Flattens the direction onto the XZ plane before facing it, so entities never tilt.
	/// </summary>
	public virtual void SetFace(Vector3 vec3Dir)
	{
		vec3Dir.y = 0.0f;
		vec3Dir.Normalize();
		m_kMyTransform.forward	= vec3Dir;
	}
	
	/// <summary>
	/// Requires prefabId above zero; otherwise it logs and returns without calling the callback.
	/// The URL defaults to the model path for prefabId. The callback receives false when the cache
	/// hands back no object, and true only after OnResLoaded has finished.
	/// </summary>
	public virtual void LoadRes(ON_MODEL_LOAD_FINISH fnResLoadFinish = null, string ResURL=null)
	{
        if (prefabId <= 0)
        {
            Logger.LogError("modeID == 0");
            return;
        }

        m_strURL = ResURL == null? URLConst.GetModel(prefabId.ToString()) : ResURL;
        IzModelCache.ON_MODEL_LOADED onLoaded = delegate(GameObject kGO, object kArg)
        {
            if (kGO == null)
            {
                Logger.LogError("模型加载失败:" + m_strURL);

                if (fnResLoadFinish != null)
                    fnResLoadFinish(this, false);

                return;
            }
				
            // Must be set before OnResLoaded, which reads everything through the gameObject
            // property.
            m_kMyGameObject = kGO;

            OnResLoaded();

            if (fnResLoadFinish != null)
                fnResLoadFinish(this, true);
        };
			
        IzModelCache.ms_kSig.GetModel(m_strURL, onLoaded, null, 100, false);
	}
	/// <summary>
	/// Wires a freshly loaded model; the steps build on each other. The name has the form
	/// group#index#prefabId#entityType#gid, for example 1#5#1001#3#42. The transform, collider,
	/// layer, rigidbody, animator and shader come first, then the placeholder swap and props proxy.
	/// AI state, the load flag, buff effects, movement and actions follow, and last the idle action
	/// pair starts.
	/// </summary>
	protected virtual void OnResLoaded()
	{
		gameObject.name = Group+"#"+Index+"#"+prefabId+"#"+entityType+"#"+gid;
		m_kMyTransform = this.gameObject.transform;
		m_kMyCollider 	= gameObject.GetComponent<Collider>();

        if (gameObject.layer != (int)LayerName.iModelLayer)
        {
            gameObject.layer = (int)LayerName.iModelLayer;
        }

		// The main role's collider is left as found. Other entities get a trigger collider, adding
		// a BoxCollider when none exists, unless the collider is a CharacterController.
		if(m_entityType != (int)ROLE_TYPE.MAINROLE_TYPE)
		{
			if (m_kMyCollider == null)
			{
				m_kMyCollider = this.gameObject.AddComponent<BoxCollider>();
			}
			if(!(m_kMyCollider is CharacterController))
			{
				m_kMyCollider.isTrigger = true;
			}
		}
		
		CheckRigidbody();

        CheckAnimator();

		CheckRenndererShader();    ///取出渲染器对象 记录下原shader

        ReleaseDefaultModel();

		m_kPropsProxy = this.gameObject.GetComponent<PropsProxy>();
        if (m_kPropsProxy == null)
            m_kPropsProxy = this.gameObject.AddComponent<PropsProxy>();

		AddUpdate(isAdd:true);

		// AI stack and memory are created only here. PushAI, PopAI and the memory users therefore
		// work only after the model has loaded, and Release sets both to null again.
		m_AIStack   = new Stack<AIBase>();
		m_IsInAIStatus = false;

		m_AIMemory = new AIMemory( this );

        GameObject bodyGO = m_kPropsProxy.GetGameObject("Body");
        if (bodyGO != null)
        {
            m_defaultBodyShader = new Buff.ShaderWrapper();
            m_defaultBodyShader.SetShader(bodyGO.renderer.material);
        }


        m_isLoaded = true;

        BuffEffectMgr.Instance.AddCachedEffect(this);

        m_ModMove.Init(this);
        AddModAction();
        
		// Action events 2 and 3 are the pair restarted whenever the entity returns to a normal
		// state: here, in ReLife, when DIZZY is removed and in ActiveETBStatus's default branch.
		ActionBegin_Const(2, true);      
		ActionBegin_Const(3, true);
	}

    /// <summary>
    /// Action playback needs the Animator found by CheckAnimator. Without one, any ModAction
    /// already on the model is destroyed instead of being given an owner.
    /// </summary>
    protected virtual void AddModAction()
    {
        m_ModAction = gameObject.GetComponent<ModAction>();
        if (m_kAnimator == null)
        {
            GameObjectExt.Destroy(m_ModAction);
            return;
        }
        if (m_ModAction == null)
        {
            m_ModAction = gameObject.AddComponent<ModAction>();
        }
        m_ModAction.SetOwner(this);
    }
	
	/// <summary>
	/// Takes the first renderer in the children. If its material still carries the alpha dissolve
	/// shader, ResetMeshRenderer runs first; with no shader recorded yet, that restores
	/// ModelShader. The shader left on the material is then stored in oldShader.
	/// </summary>
	protected virtual void CheckRenndererShader()
	{
        m_kRenderer = gameObject.GetComponentInChildren<Renderer>();
		if(m_kRenderer != null)
		{
			Material kMaterial = m_kRenderer.material;
			if (kMaterial.shader.name == Shaders.ModelAlphaShader.name)
			{
				ResetMeshRenderer();
			}
			
			oldShader = kMaterial.shader;
		}
	}

    /// <summary>
    /// A kinematic rigidbody is ignored by physics forces, so position comes only from the scripted
    /// motion and nav code.
    /// </summary>
    protected virtual void CheckRigidbody()
	{
		Rigidbody body = gameObject.GetComponent<Rigidbody>();
		if( body == null )
			body = gameObject.AddComponent<Rigidbody>();

        body.isKinematic = true;
	}

    /// <summary>
    /// The AnimatorWrap is built only when none exists. Release sets it to null, so each new load
    /// wraps the new Animator.
    /// </summary>
    protected virtual void CheckAnimator()
	{
		m_kAnimator = this.gameObject.GetComponent<Animator>();
		if (m_kAnimator != null)
		{
			if( m_kAnimator.enabled == false )
				m_kAnimator.enabled = true;
			
	        if (m_kAnimatorWrap == null)
	            m_kAnimatorWrap = new AnimatorWrap(m_kAnimator);
		}
	}

	public void InitNavPos()
	{
		if (m_kNavMeshAgent != null)
		{
			// Moves the agent onto the current position without pathing.
			m_kNavMeshAgent.Warp(position);
		}
	}
	
	public void PushAI(AIBase ai)
	{
		if (ai != null)
		{
			m_AIStack.Push(ai);
		}
	}
	public void PopAI()
	{
		if (m_AIStack.Count > 0)
		{
			m_AIStack.Pop();
		}
	}
	/// <summary>
	/// Only the top AI runs. Once it reports IsDead for the current time it is popped in that step
	/// instead of run, and the AI below it runs on the next step.
	/// </summary>
	public void DoAI()
	{
		if( m_AIStack != null )
		{
			if( m_AIStack.Count > 0 )
			{
				AIBase ai = m_AIStack.Peek();
				if (ai.IsDead(Time.time))
				{
					m_AIStack.Pop();
				}
				else
					ai.Run(this);
			}
		}
	}
	
	public AIMemory GetAIMemory()
	{
		return m_AIMemory;
	}
	
	///获取当前实体是否还存在(dead也算不可用)
	public bool IsUnAvailable()
	{
		// Also true before the scene has been entered, which stops OnUpdate and SetStatus for
		// every entity until then.
		return (m_ETBStatus == (int)ETB.ETBStatus.ETBS_DEAD || m_isReleased) || !SceneLoaderMgr.hasEnterScene;
	}
	
	public bool IsStraight()
	{
		return m_ETBStatus == (int)ETB.ETBStatus.ETBS_DIZZY
			|| m_ETBStatus == (int)ETB.ETBStatus.ETBS_HITBACK 
			|| m_ETBStatus == (int)ETB.ETBStatus.ETBS_HITDOWN 
			|| m_ETBStatus == (int)ETB.ETBStatus.ETBS_HITFLY;
	}
	
	public bool IsHouYang()
	{
		return m_ETBStatus == (int)ETB.ETBStatus.ETBS_HOUYANG;
	}
	
	/// <summary>
	/// Hide counter; the entity counts as visible only at zero. AddInvisibleCount clamps at zero,
	/// so adding +1, +1, then -3 leaves 0, and ObjDeadClear_TT resets it.
	/// </summary>
	private int m_inVisibleCount = 0;
	public bool IsVisible()
	{
		return m_inVisibleCount == 0;
	}

	public void AddInvisibleCount( int val )
	{
		this.m_inVisibleCount += val;
		if ( this.m_inVisibleCount < 0 )
		{
			this.m_inVisibleCount = 0;
		}
	}

	public void SetVisible()
	{
		this.m_inVisibleCount = 0;
	}

    public void GetObjsInView(int angle, float radius, out List<EntityBase> mates, out List<EntityBase> enemys)
    {
		EntityManager.Instance.FindEntityInSkillSector(angle,radius,out mates,out enemys, this);
    }
    public List<EntityBase> GetObjsInView(float radius)
    {
        List<EntityBase> entitys = null;
		EntityManager.Instance.FindEntityInCircle(this.position, 0, radius, ref entitys);
        return entitys;
    }

    public bool activedAI
    {
        set
        {
            if (m_kNavMeshAgent != null)
            {
            }
        }
    }
    protected bool m_bIsLaserScopeOn = true;
	public float fatradius = 0;
    /// <summary>
    /// Hook for derived classes: called with true in OnResLoaded and with false in Release.
    /// </summary>
    protected virtual void AddUpdate(bool isAdd = true)
    {
    }

	public virtual void OnInteractive(EntityBase entity, bool isDelay=true)
	{
	}
	// -------------------------------------------------------------------------------
	// New ETB Actions
	public virtual bool SetStatus(int eState, bool checkIfCanChange = true, int newStateActId = -1)
	{
		if (IsUnAvailable())
		{
			return false;
		}

		return true;
	}

	//死亡相关
	public virtual void Release(bool bCache=true)
	{		
		if (m_isReleased)
			return;
		
		m_isLoaded		= false;	
		m_isReleased 	= true;
		
		// The original shader is restored before the model can go back into the cache.
		ResetMeshRenderer();
		
		SingletonMonoBehaviour<GlobalTimer>.Instance.ClearTimer(timeOutId);
			
		UGUIHUDManager.GetInstance().RemoveHud(this.gameObject);
		
		SkillCtrl.Dispose();
		BornEffect.Deactive();
		AddUpdate(false);

		if(bCache)
			EntityManager.Instance.Reclaim(this);

        if (m_kDefaultGO != null)
		{
			DefaultModelPools.RecycleGameObject(m_kDefaultGO);
			m_kDefaultGO = null;
		}
		
		if (gameObject != null)
        {
            // The object-to-entity mapping is removed before the model is handed back, so a reused
            // model cannot resolve to this entity.
            EntityManager.Instance.RemoveEntityGameObject(gameObject);
        }
		
		if( !bCache )
		{
			if (gameObject != null)
				GameObjectExt.Destroy(this.gameObject);
		}
		else
		{
			if (gameObject != null)
				IzModelCache.ms_kSig.ReclaimModel(m_strURL, this.gameObject);
		}

        BuffEffectMgr.Instance.RemoveCachedEffect(this);
        Buff.BuffMgr.Instance.RemoveObj(this);

		this.m_kRenderer 		= null;
		this.m_kMyGameObject 	= null;
		this.m_kAnimatorWrap 	=  null;
		this.m_kMyTransform 	= null;
		this.m_kMyCollider 		= null;
		this.m_AIStack			= null;
		this.m_IsInAIStatus		= false;
		this.m_AIMemory			= null;
		this.m_kWeaponTrans		= null;
		this.m_kWeaponCopyTrans = null;
        this.m_kLaserScopeTrans = null;

        m_defaultBodyShader = null;
        m_defaultHeadShader = null;

        lifetime = 0;
	}
	
	/// <summary>
	/// 获取默认技能的相关值
	/// </summary>
	/// <param name="skillId">技能ID</param>
	/// <param name="skillLv">技能等级</param>
	/// <param name="range">射程，可以认为是武器射程</param>
	public virtual void GetDefaultSkillInfo(out int skillId, out int skillLv, out float range)
	{
		skillId = 0;
		skillLv = 0;
		range 	= 1.0f;
	}
	
	public virtual void FaceTo(Vector3 vec3TargetPos)
	{
	}

    /// <summary>
    /// Brings a dead entity back. Movement is reset, DEAD is removed (continuing the death action)
    /// and NORMAL is set. Every attribute slot is rewritten from the init arrays, so HP returns to
    /// its initial final value. The entity registers with BuffMgr again because ObjDeadClear_TT
    /// removed it.
    /// </summary>
    public virtual void ReLife() 
    {
        if (m_ModMove != null)
        {
            m_ModMove.Reset();
        }

		this.RemoveETBStatus((int)ETB.ETBStatus.ETBS_DEAD);
		this.SetETBStatus((int)ETB.ETBStatus.ETBS_NORMAL);
		
		ActionBegin_Const(2, true);
		ActionBegin_Const(3, true);

        for (int i = 0; i < m_initFixAttrs.Length; i++)
        {
            InitEntityAttrs(i, m_initFixAttrs[i], m_initPerAttrs[i]);
        }

        Buff.BuffMgr.Instance.LoadObj(this);
    }

	/// <summary>
	/// Each reaction interrupts the current skill, stops movement and starts its action event. The
	/// ids match those ETBStatus2ActionID maps: dizzy 21, hit-down 25, faint 22, HouYang 20,
	/// hit-fly 24, hit-back and floating 23.
	/// </summary>
	public void Dizzy()
	{
		BreakSkill ();
		MoveStop(true);
		int actionID_dizzy = 21;
		ActionBegin_Const(actionID_dizzy,true);
		
	}
	
	public void HitDown(float impluseX,float impluseZ)
	{

		BreakSkill ();
		MoveStop(true);

		int actionID_hitdown = 25;
		ActionBegin_Const(actionID_hitdown,true);
		
	    // Faces against the impulse on the XZ plane: an impulse of (1, 0) leaves the entity facing
	    // (-1, 0, 0).
	    transform.forward = new Vector3(-impluseX,0,-impluseZ);
		
	}


	public void YingZhi()
	{
		BreakSkill ();
		MoveStop(true);
		
		int actionID_yingzhi = 22;
		ActionBegin_Const(actionID_yingzhi,true);
	}
	
	/// <summary>
	/// Unlike the other reactions, this one leaves movement running.
	/// </summary>
	public void HouYang()
	{
		BreakSkill ();
		
		const int ACT_1_ID = 20;
		
		ActionBegin_Const(ACT_1_ID,true);
	}
	
	public virtual void AIAimAt( Vector3 pos, SkillCallBack1 callback = null )
	{
		// Stores the vector to the point and stamps the aim time, which keeps RotationUpdate
		// turning toward it for 1.25 s.
		m_autoAimDirection = pos - this.position;
		
		//此接口只是被AI调用，设置最后自动寻找时间
		SetAutoAimTime(Time.time);
	}
	
	public virtual void AIAimAt( EntityBase obj, SkillCallBack1 callback = null )
	{
        if (obj == null)
        {
            return;
        }
		AIAimAt(obj.GetAimedPos(true),callback);
	}
	
	public virtual void PlayerAimAt(Vector3 pos)
	{
		// Stored as a direction, not a point. While it is non-zero, RotationUpdate gives it
		// priority over every other facing source.
		m_player_aim_dir = pos;
	}


	protected void ShowBornEffect()
	{
		BornEffect.Active (Intype);
	}
	
	
	public void BornActionBegin(int actionId)
	{
		if (BornEffect.isActive)
		{
			BornEffect.ActionBegin(actionId);
		}
	}
	
	public void BornActionEnd(int actionId)
	{
		if (BornEffect.isActive)
		{
			BornEffect.ActionEnd(actionId);
		}
	}
    /// <summary>
    /// Launches a hit-fly over time t. The horizontal part moves at constant speed; the vertical
    /// part rises to height at t/2 and comes back down at t. For t = 1 and height = 2: gravity is
    /// -16, start velocity 8, y at 0.5 s is 4 - 2 = 2, and y at 1 s is 0. With distype 1 the
    /// distance is measured from the current position, otherwise from the last position the entity
    /// was hit from. The other motions are cleared so only this one runs.
    /// </summary>
    public void HitFly(float dis,float height,Vector3 dir,float t,int distype)
	{	
		BreakSkill ();
		MoveStop(true);
		
		inHitFly = true;
		hitflyTime = t;
        hitflyTimeCount = 0f;
		hitflyFromPos = this.position;
		dir.y = 0;

        Vector3 toPos = Vector3.zero;

        hitflyToDir = dir.normalized * dis;

        if (distype == 1)
        {
            toPos = hitflyToDir + hitflyFromPos + dir.normalized * 0.5f;
        }
        else
        {
            toPos = hitflyToDir + GetAIMemory().lastHitFromPos + dir.normalized * 0.5f;
        }
		// The landing point is probed 0.5 beyond the target along the path. When the navmesh
		// blocks it, the landing is pulled back 0.5 from the wall, against the sign of dis, and
		// raised by height.
		if(!CanSee(toPos,out toPos))
		{
		    toPos = toPos - (dis>0f?1:-1) * dir.normalized * 0.5f;
			toPos.y = toPos.y + height;
		}
		
		hitflyToDir = toPos - hitflyFromPos;
		
		float hit = hitflyTime * 0.5f;
		hitflyGy = -2 * Vector3.up * height / (hit * hit);
		hitflyVy = -hitflyGy * hit;
	    float mt = hitflyTime;
		hitflyGx = Vector3.zero;
		hitflyVx = hitflyToDir / mt;

		Vector3 newdir = new Vector3(-dir.x,0,-dir.z);
		transform.forward = newdir;
		
		const int ACT_1_ID = 24;
	    ActionBegin_Const(ACT_1_ID,true);

        inAir = false;
        inHitBack = false;
        inFloating = false;
	}
	
	
	bool inHitFly = false;
	float hitflyTimeCount = 0;
	float hitflyTime = 0;
	
	/// <summary>
	/// Positions the entity along the arc set up by HitFly. Past the end it snaps to the landing
	/// point and hands off to TryFixAir. The handoff passes vertical velocity -Vy, which is the
	/// arc's own velocity at t (8 - 16 = -8 in the HitFly example), so any remaining fall continues
	/// smoothly.
	/// </summary>
	void HitFlyUpdate(float dt)
	{
		if(!inHitFly)
			return;
		hitflyTimeCount += dt;
		if(hitflyTimeCount <= hitflyTime)
		{
			//horizontal movement 
			Vector3 newhorpos = hitflyVx * hitflyTimeCount + 0.5f * hitflyGx * hitflyTimeCount * hitflyTimeCount;
			Vector3 newvecpos = hitflyVy * hitflyTimeCount + 0.5f * hitflyGy * hitflyTimeCount * hitflyTimeCount;
			
		    SetPosition(hitflyFromPos + newhorpos + newvecpos);
		}
		else
		{
			SetPosition(hitflyFromPos + hitflyToDir);  
			inHitFly = false;
			TryFixAir(-hitflyVy, hitflyGy);
		}
	}

	public void Shake(float width, float depth, float height, float shakeT, float shakeN)
	{
	}
	
	bool inHitBack = false;
	Vector3 hitbackToDir;
	Vector3 hitbackFromPos;
	Vector3 hitbackV0;
	Vector3 hitbackG;
	int hitbackCount = 0;
	float hitbackTime = 0;
	float hitbackTimeCount = 0;
	
	/// <summary>
	/// Eases out over hitbackTime: start velocity 2D/T and deceleration -2D/T², so the entity
	/// reaches D exactly at T with zero speed. For T = 0.5 it has covered 75% of D at 0.25 s.
	/// Unless floating took over, it then falls to ground and continues the hit-back action.
	/// </summary>
	void HitBackUpdate(float dt)
	{
		if(!inHitBack)
			return;
		hitbackTimeCount += dt;
		if(hitbackTimeCount <= hitbackTime)
		{
			SetPosition(this.hitbackFromPos + this.hitbackV0 * hitbackTimeCount + 0.5f * this.hitbackG * hitbackTimeCount * hitbackTimeCount);
		}
		else
		{
			inHitBack = false;
			if (!this.inFloating)
			{
				TryFixAir();
				ActionContinue(ETBStatus2ActionID((int)ETB.ETBStatus.ETBS_HITBACK));
			}
		}
	}
	
    /// <summary>
    /// Sets up the eased push that HitBackUpdate plays. The destination is probed 0.5 past the end;
    /// when blocked, it stops 0.5 short of the wall point.
    /// </summary>
    public void HitBack(float dis, Vector3 dir, float t)
	{
		BreakSkill ();
		MoveStop(true);
		
		inHitBack = true;
		
		transform.forward.Set(-dir.x,0,-dir.z);
		hitbackTimeCount = 0f;
		hitbackTime = t;
		dir.y = 0;
		hitbackFromPos = position;
		hitbackToDir = dir.normalized * dis;
        Vector3 toPos = hitbackToDir + hitbackFromPos + dir.normalized * 0.5f;
        if (!CanSee(toPos, out toPos))
        {
            toPos = toPos - dir.normalized * 0.5f;
        }
		hitbackToDir = toPos - hitbackFromPos;
		float g = -2 / (float)(hitbackTime * hitbackTime);
		hitbackG = g * hitbackToDir;
		hitbackV0 = -hitbackG * hitbackTime;
        
		Vector3 newdir = new Vector3(-dir.x,0,-dir.z);
		// Faces against the push direction, toward where the hit came from.
		transform.forward = newdir;
		
		const int ACT_1_ID = 23;
        ActionBegin_Const(ACT_1_ID, true);

        inAir = false;
        inHitFly = false;
        inFloating = false;
	}

    bool inFloating = false;
    float floatingCountTime = 0;
    float floatingFlyTime = 0;
    float floatingHoldTime = 0;
    Vector3 floatingToDir;
    Vector3 floatingFromPos;
    Vector3 floatingToPos;
    Vector3 floatingV0;
    Vector3 floatingG;
    /// <summary>
    /// dir:自己变化后的坐标和自己变化前的坐标的差,用于计算最终目的地以及自己的面向
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="flyT"></param>
    /// <param name="holdT"></param>
    public void Floating(Vector3 dir, float flyT, float holdT)
    {
        BreakSkill();
        MoveStop(true);

        transform.forward.Set(-dir.x, 0, -dir.z);
        this.floatingFromPos = position;
        this.floatingToDir = dir;

        Vector3 dirOffset = dir.normalized * 0.35f;
        dirOffset.y = 0f;
        floatingToPos = floatingToDir + floatingFromPos + dirOffset;
        
        Vector3 toPos;
        if (!this.CanSee(floatingFromPos + floatingToDir + dirOffset, out toPos))
        {
            if (floatingToPos.y > toPos.y)
            {
                toPos.y = floatingToPos.y;
            }
        }
        floatingToPos = toPos - dirOffset;
        floatingToDir = floatingToPos - floatingFromPos;
        
        float g = -2 / (float)(flyT * flyT);
        floatingG = g * floatingToDir;
        floatingV0 = -floatingG * flyT;
        
        Vector3 newDir = new Vector3(-dir.x, 0, -dir.z);
        if (newDir != Vector3.zero) transform.forward = newDir;

        const int ACT_1_ID = 23;
        ActionBegin_Const(ACT_1_ID, true);

        inFloating = true;
        floatingFlyTime = flyT;
        floatingHoldTime = holdT;
        this.floatingCountTime = 0;
        inAir = false;
        inHitFly = false;
        inHitBack = false;


        this.bShake = true;
    }

    /// <summary>
    /// Moves only during the flight phase and stays put during the hold. After flyT + holdT it
    /// starts falling; for flyT 0.4 and holdT 0.6 the fall begins at 1.0 s.
    /// </summary>
    private void FloatingUpdate(float dt)
    {
        if (!this.inFloating)
            return;

        floatingCountTime += dt;
        if (floatingCountTime >= floatingFlyTime + floatingHoldTime)
        {
            inFloating = false;
            TryFixAir();
        }
        else
        {
            if (floatingCountTime <= floatingFlyTime)
            {
                calcPos = floatingFromPos + floatingV0 * floatingCountTime + 0.5f * floatingG * floatingCountTime * floatingCountTime;
                SetPosition(calcPos);
            }
        }
    }

    private Vector3 calcPos = Vector3.zero;

    
    /// <summary>
    /// Id of the dissolve timer started by OnDieEnd, kept so Release and a later OnDieEnd can clear
    /// it.
    /// </summary>
    int timeOutId;
	/// <summary>
	/// Death is reported to the server once, when not already deferred and either the scene is not
	/// exact-synced or this client is the judge. While floating, death is deferred: OnUpdate
	/// retries every frame once no scripted motion flag is set, and the retry skips the report
	/// because m_isDeadDelay is still true. Otherwise state is cleared, DEAD is set and the ObjDead
	/// trigger fires with order and pos. Action 26 plays if ModAction has it; otherwise OnDieEnd
	/// runs at once.
	/// </summary>
	public virtual void AniDie(EntityBase killer = null, bool isDoDieAction = true)
	{
        if (!m_isDeadDelay && Scene!=null && (!Scene.ExactSync || EntityMainRole.Instance.IsJudge))
        {
            ProtoRequest.ReqObjDie(this.m_gid, this.m_index, position, killer == null ? 0 : killer.gid); 
        }

		
		if (GetETBStatus() == (int)ETB.ETBStatus.ETBS_FLOATING)
		{
			//浮空状态死亡 需要把浮空结束后再飞回来的过程走完 否则会回滚
			if (!m_isDeadDelay)
			{
				m_isDeadDelay = true;
				m_delayKiller = killer;
			}
		}
		else
		{
			m_isDeadDelay = false;
			m_delayKiller = null;

			ObjDeadClear_TT();

			SetETBStatus((int)ETB.ETBStatus.ETBS_DEAD);

			if (m_isTheEndOne)
			{
				Scene.m_theLastOne = this;
			}
			
			Trigger.TriggerEventContext context = new Trigger.TriggerEventContext();
            context.SetParam("order", this.Index);
            context.SetParam("pos", this.position);
			//触发场景内该类型死亡
			Scene.HandleEvent(Trigger.TriggerEvent.ObjDead, context);
            Scene.RecordObjDead(m_index);
			
			if (isDoDieAction && m_ModAction != null && m_ModAction.GetFullEventId(26) != -1)
			{
				ActionBegin_Const(26, true);
			}
			else
			{
				OnDieEnd(killer,true);
			}
		}
	}
	
	protected bool m_isDeadDelay = false;
	EntityBase m_delayKiller = null;
	/// <summary>
	/// Strips a dying entity of ongoing state. It stops movement, resets action speed and clears
	/// the airborne and gravity flags. It frees its formation slot with its master, drops its
	/// target, clears every buff (-1) and unregisters from both buff managers. It also resets
	/// invisibility and skill denies.
	/// </summary>
	public void ObjDeadClear_TT()
	{
		MoveStop(true);
		
		SetActionSpeed(1f, 0f);
		
		this.inAir = false;
		this.ingravity = false;

        if (m_AIMemory != null)
        {
            if (m_AIMemory.master != null)
            {
                m_AIMemory.master.RemoveFormatPos(gid);
            }
            m_AIMemory.ClearTarget();
        }

        Buff.BuffMgr.Instance.ClearBuff(this, -1);
        Buff.BuffMgr.Instance.RemoveObj(this);
        BuffEffectMgr.Instance.RemoveCachedEffect(this);

        m_inVisibleCount = 0;

        m_denySkillType.Clear();
	}

    public virtual void AniRoll()
    {
    }

    /// <summary>
    /// Removes the entity from the scene. With isRelease and isDelay, a timer raises the dissolve
    /// power 0, 2, 4, 6, 8 on successive ticks and, after the fifth, restores the shader and calls
    /// Release. Without isDelay, Release runs at once.
    /// </summary>
    public virtual void OnDieEnd(EntityBase killer = null, bool isDelay = true, uint delayTime = 200, bool isRelease = true)
	{	
		this.Scene.RemoveObj(this.Index, false, true);

        float rimPower = 0f;
        SingletonMonoBehaviour<GlobalTimer>.Instance.ClearTimer(timeOutId);
        if (isRelease)
        {
            if (isDelay)
            {
                timeOutId = SingletonMonoBehaviour<GlobalTimer>.Instance.AddTimer(delayTime, () =>
                {
                    SetMeshRenderer(rimPower);

                    rimPower += 2f;
                    if (rimPower >= 10)
                    {
                        SingletonMonoBehaviour<GlobalTimer>.Instance.ClearTimer(timeOutId);
                        ResetMeshRenderer();
                        this.Release();
                    }
                });

            }
            else
            {
                this.Release();
            }
        }
	}
	
	public virtual void OnAniOther(string strArg)
	{
		
	}
	
	
	/// <summary>
	/// Switches to the alpha shader with the given dissolve power; SetActive uses 100 to hide the
	/// entity.
	/// </summary>
	protected virtual void SetMeshRenderer( float fRimPower )
	{
		if (m_kRenderer == null)
			return;
		
		Material kMaterial = m_kRenderer.material;
		kMaterial.shader = Shaders.ModelAlphaShader;
		kMaterial.SetFloat("_DissPower", fRimPower);
	}
	
	protected virtual void ResetMeshRenderer()
	{
		if (m_kRenderer != null)
		{
			Material kMaterial = m_kRenderer.material;
			kMaterial.shader = oldShader == null ? Shaders.ModelShader : oldShader;
		}
	}


    public bool IsInBattleScene()
    {
        return DataEntry.sceneModel.IsBattleSceneById(DataEntry.roleModel.SceneId);
    }
    /// <summary>
    /// AI is refused during birth, in a final scene and outside battle scenes. On an exact-synced
    /// client that is not the judge, only player and main-role entities run AI locally.
    /// </summary>
    private bool CanDoAI()
    {
        if (m_IsBorning)
        {
            return false;
        }

        if (null != Scene && Scene.isFinal)
        {
            return false;
        }

        if (!IsInBattleScene())
        {
            return false;
        }

        if (EntityMainRole.Instance.Scene != null && EntityMainRole.Instance.Scene.ExactSync && !EntityMainRole.Instance.IsJudge && this.entityType != (int)ROLE_TYPE.PLAYER_TYPE && this.entityType != (int)ROLE_TYPE.MAINROLE_TYPE)
        {
            return false;
        }

        return true;
    }
	
	#region SHAKE
    /// <summary>
    /// Used by AIUseSkill's boss hold logic to detect repeated failed tries of the same skill.
    /// </summary>
    protected int m_lastTrySkillId = 0;
    protected float m_lastTrySkillTime = 0;
	/// <summary>
	/// Time a weapon swap was last seen. CanUseSkill refuses skills until 0.1 s after it.
	/// </summary>
	protected float m_lastSwapingT = 0f;
	
    //震动
	public bool bShake= false;
	public int shakeCount = 1;
	public int curShakeCount = 0;
    private float fff = 0;
    private int ccc = 0;
    //震动位置
    public Vector3 shakePos;
    /// <summary>
    /// Records the position on the first call, then offsets it 0.1 toward up-minus-forward for
    /// shakeCount + 1 frames before restoring it. With shakeCount 1: frames one and two are offset
    /// and frame three restores.
    /// </summary>
    private void ShakeUpdate(float dt)
    {
        if (bShake)
        {
			if (curShakeCount == 0)
			{
				shakePos = this.position;
			}
			
            if (curShakeCount <= shakeCount)
            {
	            curShakeCount++;
	            Vector3 newpos;
				
					newpos = shakePos + (Vector3.up - forward).normalized * 0.1f;

                SetPosition(newpos);
            }
            else
            {
                SetPosition(shakePos);
                curShakeCount = 0;
                bShake = false;
            }
        }
    }
	#endregion
	
 
	/// <summary>
	/// Per-frame driver; nothing runs while the entity is unavailable. The order is AI, skills,
	/// born effect, gravity, ground fall, lifetime, rotation, movement, the three hit motions,
	/// action events, shake, then deferred death. Shake runs after the motion updates, so on its
	/// frames its position wins.
	/// </summary>
	public virtual void OnUpdate(float dt)
	{
		if( IsUnAvailable() == true )
		{
			return;
		}
		
		// AI at 40hz
		m_aiTimerCounter += dt;
		if( m_aiTimerCounter >= EntityBase.CONST_AI_TIMER )
		{
			m_aiTimerCounter -= EntityBase.CONST_AI_TIMER;
			if (CanDoAI())
			{
				DoAI();
			}
		}
		
		this.SkillCtrl.Update();

		BornEffect.Update(dt);
		
		this.UpdateGravity(dt);
		
		UpdateFixToGround(dt);
		
		this.LifeTimeOut(dt);
        RotationUpdate(dt);

        m_ModMove.MovingUpdate(dt);

        
        //hit fly
        HitFlyUpdate(dt);
        //hitback
        HitBackUpdate(dt);
        //floating
        FloatingUpdate(dt);
        //Model action keyframe event UpdateAnimationEvents
        if (m_ModAction != null)
        {
            m_ModAction.GameUpdate(dt);
        }
        //************shake update
        ShakeUpdate(dt);
        //************delay dead dealing
        if (m_isDeadDelay && !inAir && !inHitBack && !inHitFly && !ingravity)
        {
            AniDie(m_delayKiller, true);
        }
	}

	
	/// <summary>
	/// Counts down only when the scene is present and not exact-synced, or when this client is the
	/// judge, which holds even without a scene. At zero it clamps and calls AniDie, which then
	/// reports the death.
	/// </summary>
	protected void LifeTimeOut(float dt)
	{
        if (lifetime <= 0) return;

        if (Scene != null && !Scene.ExactSync || (EntityMainRole.Instance.IsJudge))
        {
            lifetime -= dt;

            if (lifetime <= 0)
            {
                lifetime = 0;
                AniDie();
            }
        }
	}
	#region 属性
    public bool IsReleased
    {
        get
        {
            return this.m_isReleased;
        }
    }
		
	public bool IsLoaded
	{
		get {
			return this.m_isLoaded;
		}
	}
	
	public GameObject gameObject
	{
		get 
		{
			return m_kMyGameObject;
		}
	}

	/// <summary>
	/// Collider组件
	/// </summary>
	public Collider collider
	{
		get
		{
			return m_kMyCollider;
		}
	}
	
	/// <summary>
	/// XZ from the feet position, Y from the collider's bounds centre.
	/// </summary>
	public Vector3 centerPos
	{
		get
		{
			if(this.m_kMyCollider!=null)
				return new Vector3(position.x, m_kMyCollider.bounds.center.y, position.z);
			return position;
		}
	}
	
	/// <summary>
	/// Average of the collider's X and Z half-extents: 0.4 and 0.6 give 0.5. Without a collider the
	/// radius is 0.5.
	/// </summary>
	public float radius
	{
		get
		{
			if(this.m_kMyCollider!=null)
			{
				return (m_kMyCollider.bounds.extents.x+m_kMyCollider.bounds.extents.z)*0.5f;
			}
			return 0.5f;
		}
	}
	
	
	public float lowPosY
	{
		get
		{
			return position.y;
		}
	}
	
	/// <summary>
	/// Feet height plus the collider's full height (twice its Y half-extent), or plus 2 without a
	/// collider.
	/// </summary>
	public float highPosY
	{
		get
		{
			if(this.m_kMyCollider != null)
			{
				return position.y + m_kMyCollider.bounds.extents.y*2;
			}
            return position.y + 2;
		}
	}
	
	/// <summary>
	/// 自身唯一表识
	/// </summary>
	public int gid
	{
		get 
		{ 
			return this.m_gid; 
		}
		set { m_gid=value;}
	}
	
	public int prefabId
	{
		get
		{
			return m_prefabId; 
		}
	}

	/// <summary>
	/// 实体类型 角色/怪物/NPC/物件/采集物/陷阱/障碍物
	/// </summary>
	public int entityType
	{
		get { return m_entityType; }
	}
	
	public int camp
	{	
		get
		{
			return m_camp;
		}
		set
		{
			m_camp = value;
		}
	}
	
	/// <summary>
	/// Any camp other than PLAYER_CAMP is treated as the player camp's enemy, so the result is
	/// PLAYER_CAMP.
	/// </summary>
	public int enemyCamp
	{
		get
		{
			return m_camp == (int)ROLE_CAMP.PLAYER_CAMP ? (int)ROLE_CAMP.ENENMY_CAMP : (int)ROLE_CAMP.PLAYER_CAMP;
		}
	}
	
	/// <summary>
	/// 是否死亡状态
	/// </summary>
	public virtual bool isDead
	{	
		get	
		{ 
			return m_ETBStatus == (int)ETB.ETBStatus.ETBS_DEAD; 
		}
	}
	public virtual bool isHpZero
	{	
		get	
		{ 
			return GetAttribute ((int)Engine.FIGHT_STAT.FIGHT_HP) <= 0;
		}
	}
	
	

	/// <summary>
	/// 是否可以被攻击
	/// </summary>
	public bool CanBeAttacked(int otherCamp)
	{
		return otherCamp != m_camp&&!isDead&&!m_IsBorning;
	}	
	/// <summary>
	/// 是否可以被攻击
	/// </summary>
	public virtual bool CanBeAttacked()
	{
		return !isDead&&!m_IsBorning;
	}
	/// <summary>
	/// 是否可以被追踪
	/// </summary>
	public bool CanBeTracked(int EnemyCamp )
	{
		return camp != EnemyCamp;
	}

	/// <summary>
	/// Animator包装类
	/// </summary>
	public AnimatorWrap wrapAni
	{
		get
		{
			return m_kAnimatorWrap;
		}
	}
	
	public UnityEngine.Transform transform
	{
		get
		{
			return m_kMyTransform;
		}
	}

	public Transform parent
	{
		get
		{
			return m_kMyTransform.parent;
		}
		set
		{
			m_kMyTransform.parent = value;
		}
	}
	
	public bool IsBorning
	{
		get
		{
			return m_IsBorning;
		}
		set
		{
			m_IsBorning = value;
		}
	}
	
	/// <summary>
	/// Disables the NavMeshAgent around the move and then restores its previous enabled state. The
	/// Vector3 overload, used by all the scripted motion updates, writes the transform directly.
	/// </summary>
	public void SetPosition(float px, float py, float pz)
	{
		bool bIsAgentEnable = false;
		if( this.m_kNavMeshAgent != null )
		{
			bIsAgentEnable = this.m_kNavMeshAgent.enabled;
			this.m_kNavMeshAgent.enabled = false;
		}
		Vector3 kPos = new Vector3(px, py, pz);
		
		if( this.m_kMyTransform != null )
			this.m_kMyTransform.position = kPos;
		
		if( this.m_kNavMeshAgent != null )
		{
			this.m_kNavMeshAgent.enabled = bIsAgentEnable;
		}
	}

	public void SetPosition(Vector3 pos)
	{
		if( this.m_kMyTransform != null )
			this.m_kMyTransform.position = pos;
	}
	
	
	public Vector3 position
	{
		get 
		{ 
			if (null != this.m_kMyTransform)
				return m_kMyTransform.position;
			return Vector3.zero;
		}
		set 
		{
			if (null != this.m_kMyTransform)
			{
				m_kMyTransform.position = value;
			}
		}
	}
	
	public virtual Vector3 localPosition
	{
		set
		{
			this.m_kMyTransform.localPosition = value;
		}
	}
	
	/// <summary>
	/// Returns Vector3.one, not a unit vector, when no transform is set.
	/// </summary>
	public Vector3 forward
	{
		get 
		{ 
			if( m_kMyTransform == null )
				return Vector3.one;
			
			return m_kMyTransform.forward;
		}
	}
	
	public UnityEngine.Transform weaponTrans
	{
		get
		{
			return m_kWeaponTrans;
		}
	}
	
	/// <summary>
	/// Each bone getter looks its transform up once by name through the props proxy and caches it.
	/// A null result is looked up again on the next call.
	/// </summary>
	Transform m_Back1Trans;
	public UnityEngine.Transform back1Trans
	{
		get
		{
			if (m_Back1Trans == null)
				m_Back1Trans = m_kPropsProxy.Get<Transform>("Back1");
			
			return m_Back1Trans;
		}
	}

	Transform m_Back2Trans;
	public UnityEngine.Transform back2Trans
	{
		get
		{
			if (m_Back2Trans == null)
				m_Back2Trans = m_kPropsProxy.Get<Transform>("Back2");
			
			return m_Back2Trans;
		}
	}
	
	Transform m_Back3Trans;
	public UnityEngine.Transform back3Trans
	{
		get
		{
			if (m_Back3Trans == null)
				m_Back3Trans = m_kPropsProxy.Get<Transform>("Back3");
			
			return m_Back3Trans;
		}
	}
	
	
	Transform m_rightWeaponTrans;
	public UnityEngine.Transform rightWeaponTrans
	{
		get
		{
			if (m_rightWeaponTrans == null)
				m_rightWeaponTrans = m_kPropsProxy.Get<Transform>("Weapon_R");
			
			return m_rightWeaponTrans;
		}
	}
	
	Transform m_leftWeaponTrans;
	public UnityEngine.Transform leftWeaponTrans
	{
		get
		{
			if (m_leftWeaponTrans == null)
				m_leftWeaponTrans = m_kPropsProxy.Get<Transform>("Weapon_L");
			
			return m_leftWeaponTrans;
		}
	}
	
	
	Transform m_HeadTrans;
	public UnityEngine.Transform HeadTrans
	{
		get
		{
			if (m_HeadTrans == null)
				m_HeadTrans = m_kPropsProxy.Get<Transform>("Head_C");
			
			return m_HeadTrans;
		}
	}	

	Transform m_BodyTrans;
	public UnityEngine.Transform BodyTrans
	{
		get
		{
			if (m_BodyTrans == null)
				m_BodyTrans = m_kPropsProxy.Get<Transform>("Body");
			
			return m_BodyTrans;
		}
	}

    Transform m_BoneTrans;
    public UnityEngine.Transform BoneTrans
    {
        get
        {
            if (m_BoneTrans == null)
                m_BoneTrans = m_kPropsProxy.Get<Transform>("BoneRoot");

            return m_BoneTrans;
        }
    }

    Transform m_BuffPoint_4;
    public UnityEngine.Transform BuffPoint_4
    {
        get
        {
            if (m_BuffPoint_4 == null)
                m_BuffPoint_4 = m_kPropsProxy.Get<Transform>("BuffPoint_4");

            return m_BuffPoint_4;
        }
    }

    Transform m_BuffPoint_1;
    public UnityEngine.Transform BuffPoint_1
	{
		get
		{
			if (m_BuffPoint_1 == null)
				m_BuffPoint_1 = m_kPropsProxy.Get<Transform>("BuffPoint_1");
			
			return m_BuffPoint_1;
		}
	}

	#endregion
	
	/// <summary>
	/// Wraps AIUseSkill_ with a hold rule for bosses whose hold time is positive. A first failed
	/// try of a skill records its id and time and returns false. A later failure with the same
	/// skill returns true once hold time has passed: with hold 3 and a first failure at 10 s, a
	/// failure at 13 s or later reports success. Any success clears the record.
	/// </summary>
	public bool AIUseSkill(bool bMoveStop = false)
	{
		bool newbeginTry = AIUseSkill_(bMoveStop);
		if (entityType == (int)ROLE_TYPE.BOSS_TYPE)
		{
			EntityMonster boss = this as EntityMonster; 
			float holdTime = boss.GetSkillHoldTime();
			if (holdTime > 0)
			{
				if (!newbeginTry)
				{
					//try skill failed.
					AIMemory memory = GetAIMemory();
					if (memory.curSkillId == m_lastTrySkillId)
					{
						//连续尝试同一个技能
						if (m_lastTrySkillTime != 0 && m_lastTrySkillTime + holdTime <= Time.time)
						{
							return true;
						}
					}
					else
					{
						m_lastTrySkillId = memory.curSkillId;
						m_lastTrySkillTime = Time.time;
						return false;
					}
				}
				else
				{
					m_lastTrySkillId = 0;
					m_lastTrySkillTime = 0;
					return true;
				}
			}
		}
		return newbeginTry;
	}

	///自动寻找目标精确攻击
	public virtual bool AIUseSkill_(bool bMoveStop)
	{
		float tick = Time.time ;
        AIMemory memory = GetAIMemory(); 
		if(tick < memory.fleeEndTime)
			return false;

        memory.fleeToPos = Vector3.zero;
        memory.fleeEndTime = 0f;
	 
		if(memory.canSeeTarget == false)
		{
			if(UnityEngine.Random.Range(1,10000)<=5000 ) //如果丢失了目标50%的概率不分什么技能都直接返回，等下次寻找，防止频繁做射击动作
			{
				return false;
			}
		}

		EntityBase target = memory.GetCurTarget(DataEntry.skillsModel.GetSkillFitRadius(memory.curSkillId, memory.curSkillLv));
		if( null == target )
		{
			return false;
		}

		float fShootingDistance = GetShootingDisToTarget(target);
		if( memory.curSkillRange > 0.0f && fShootingDistance > memory.curSkillRange )
		{
			// 技能射程比目标远，不能用这个技能
            if (entityType == (int)ROLE_TYPE.MAINROLE_TYPE)
            {
                // Only the main role drops a target that is out of range.
                memory.GiveUpCurTaregt();
            }
			return false;
		}

		int skillId = memory.curSkillId;
		int skillLv = memory.curSkillLv;
		
		if( !SkillCDCoolDown(skillId) )
			return false;
		
		// 有必要播放具体的攻击动画
		if( bMoveStop )
			this.MoveStop();
		
		// 设置技能攻击时间
		if(skillId>0)
		{
			bool bUseSkillOK = this.UseSkill(skillId, skillLv, camp, target, null, null, null);
			if( bUseSkillOK )
			{
				
				float fExtend = 0.0f;
				if( memory.defaultSkillId == skillId )
					fExtend = -15;
				
				memory.skillTimeDic[skillId] = tick + fExtend;
				
				return true;
			}
		}
		
		return false;
	}
	

	public virtual Vector3 GetAimedPos(bool bForcast=false)
	{
		return position;
	}
	
	/// <summary>
	/// Flight time is the XZ distance to the target divided by the target's speed; ModMove then
	/// gives this entity's expected position after that time.
	/// </summary>
	public virtual Vector3 GetForcastPos(EntityBase target)
	{
        if (m_ModMove != null)
        {
            float distance = UtilsExtends.DistanceOnXZ(target.position, position);
            float flyTime = distance / target.Speed;
            return m_ModMove.GetForcastPos(flyTime);
        }
        return position;
	}

	protected Vector3 	m_player_aim_dir;

    public void InitSkillTick()
    {
        SkillCtrl.InitTick();
    }

	/// <summary>
	/// Casts only when the skill exists and CanUseSkill passes; that check also breaks any running
	/// skill. It then records the server tick, starts the skill, marks engagement and broadcasts.
	/// </summary>
	public virtual bool UseSkill(int id, int lv, int camp, EntityBase target = null, Vector3? preBeginPos = null, Vector3? preBeginDir = null, Vector3? preEndPos = null, int comboId=0)
	{
        SkillInfo skillInfo = DataEntry.skillsModel.GetSkillInfo(id);
        if (null != skillInfo && CanUseSkill(skillInfo))
        {
            SetLastSkillTick(TimeManager.Instance.ServerTick);
			SkillCtrl.UseSkill(id, lv, camp, target, preBeginPos, preBeginDir, preEndPos, comboId);
			Remember_Attack();
			
            BroadcastSkil(this.gid, id, lv, camp, target, this.forward, preBeginPos, preBeginDir, preEndPos, comboId);
            return true;
        }

		return false;
	}
	
	/// <summary>
	/// Player entities never rebroadcast. Outside exact-synced scenes nothing is sent. Inside them,
	/// the main role sends its own skills and the judge client sends skills of every other
	/// non-player object.
	/// </summary>
	protected virtual void BroadcastSkil(int gid, int id, int lv, int camp, EntityBase target, Vector3 forward, Vector3? preBeginPos, Vector3? preBeginDir, Vector3? preEndPos, int comboId=0)
    {
        
        if (this.entityType == (int)ROLE_TYPE.PLAYER_TYPE)
        {
            return;
        }

        if (Scene.ExactSync)        //同步类副本直接用UI技能
        {
            if (this.entityType == (int)ROLE_TYPE.MAINROLE_TYPE)
            {
                ProtoRequest.BroadcastPlayerSkill(id, lv, camp, target, this.forward, preBeginPos, preBeginDir, preEndPos, comboId);
            }
            else if (EntityMainRole.Instance.IsJudge)
            {
                ProtoRequest.BroadcastOBJSkill(gid, id, lv, camp, target, this.forward, preBeginPos, preBeginDir, preEndPos, comboId);
            }
        }
		
	}

	/// <summary>
	/// Applies a skill received from the network. Facing snaps to the sender's forward when the XZ
	/// dot of the two forwards is 0.98 or less. The cooldown is not checked, since the sender
	/// already used the skill.
	/// </summary>
	public virtual void SyncSkill(int id, int lv, int camp,  Vector3 forward, EntityBase target, Vector3? preBeginPos, Vector3? preBeginDir, Vector3? preEndPos, float time, int comboId=0)
	{
		if (!this.IsLoaded)
		{
			return;
		}
		if (UtilsExtends.DotOnXZ(forward, this.transform.forward) <= 0.98) transform.forward = forward;
        SkillInfo skillInfo = DataEntry.skillsModel.GetSkillInfo(id);
        if (null != skillInfo && CanUseSkill(skillInfo, false))
		{
            SetLastSkillTick(TimeManager.Instance.ServerTick);
			this.SkillCtrl.SyncSkill(id, lv, camp, target, preBeginPos, preBeginDir, preEndPos, time, comboId);
			Remember_Attack();
		}
	}

    public virtual Transform GetSkillFireTrans(int id)
    {
        return null;
    }

    public void BreakSkill()
    {
		this.SkillCtrl.BreakSkill();
    }

	protected bool m_rotation_deny_by_skill = false;

    /// <summary>
    /// Rules are checked in order: denied types (-1 and -2 block all), an active weapon swap plus
    /// its 0.1 s tail, scripted motion flags, blocking statuses, cooldown when checkCD is set, and
    /// SkillCtrl's own check. Passing clears the swap stamp and breaks the current skill, so call
    /// it only right before casting.
    /// </summary>
    protected virtual bool CanUseSkill(SkillInfo skillInfo, bool checkCD = true)
    {
        if (IsSkillTypeDeny(-1) 
            || IsSkillTypeDeny(-2) 
            || IsSkillTypeDeny(skillInfo.skillType))
        {
            return false;
        }
		
		if(null!=m_ModAction&&m_ModAction.IsSwapingWeapon())
		{
            m_lastSwapingT = Time.time;
            return false;
		}

        if (m_lastSwapingT + 0.1f  > Time.time)
        {
            return false;
        }

        m_lastSwapingT = 0f;

        if (inAir || inFloating || inHitBack || inHitFly || ingravity)
        {
            return false;
        }

        switch (m_ETBStatus)
        {
            case (int)ETB.ETBStatus.ETBS_DEAD:
                return false;
            case (int)ETB.ETBStatus.ETBS_DIZZY:
                return false;
            case (int)ETB.ETBStatus.ETBS_HITBACK:
                return false;
            case (int)ETB.ETBStatus.ETBS_HITDOWN:
                return false;
            case (int)ETB.ETBStatus.ETBS_HITFLY:
                return false;
            case (int)ETB.ETBStatus.ETBS_FAINT:
                return false;
            case (int)ETB.ETBStatus.ETBS_INTERACTION:
                return false;
            case (int)ETB.ETBStatus.ETBS_FLOATING:
                return false;
        }
		
        if (checkCD && !SkillCDCoolDown(skillInfo.id))
        {
            return false;
        }

		if(!this.SkillCtrl.CanUseSkill(skillInfo))
		{
			return false;
		}

		this.BreakSkill();
		return true;
	}

    public bool SkillCDCoolDown(int id)
    {
        return this.SkillCtrl.IsSkillCDCoolDown(id);
    }

    public int GetBuffDenyType()
    {
        return m_denyBuffType;
    }
    
    public virtual RoleConst.AUTO_FIGHT_STATE AutoFight { 
        get 
        { 
            return RoleConst.AUTO_FIGHT_STATE.AUTO_FULL;
        } 
        set { } 
    }

	public bool m_isNavMoing = false;
	

    /// <summary>
    /// Sets a slot and its init copy; final is fix times (1 + percent), so 100 and 0.2 give 120.
    /// Ids outside the arrays are ignored.
    /// </summary>
    protected virtual void InitEntityAttrs(int attrId, float attrFix, float attrPercent)
    {
        if (attrId >= 0 && attrId < m_AttrFixed.Length)
        {
            m_AttrFixed[attrId] = attrFix;
            m_initFixAttrs[attrId] = attrFix;
            m_AttrPercent[attrId] = attrPercent;
            m_initPerAttrs[attrId] = attrPercent;
            m_AttrFinal[attrId] = attrFix * (1 + attrPercent);
        }
    }

	/// <summary>
	/// Rounds away from zero: 2.1 gives 3, -2.1 gives -3 and 0 stays 0.
	/// </summary>
	private int ToInt0( float Float )
	{
		if( Float > 0)
			return Mathf.CeilToInt(Float);
		else
			return Mathf.FloorToInt(Float);
	}

    /// <summary>
    /// The percent part scales current HP, not max. With HP 200, max 500, fix -30 and percent -0.1,
    /// the delta is -50 and HP becomes 150, clamped to the range 0 to max. The broadcast truncates
    /// the change; the HUD uses ToInt0 and shows nothing when HP was already zero. The caster is
    /// remembered with the positive damage, and HpChange goes to the buff system.
    /// </summary>
    protected virtual void UpdateHP(float fixVal, float percentVal, int type = 0, EntityBase caster = null)
    {
        float deltaFix = fixVal;
        float oldHp = m_AttrFinal[(int)Engine.FIGHT_STAT.FIGHT_HP];
        deltaFix += oldHp * percentVal;
        float curHp = oldHp + deltaFix;

        if (curHp < 0) curHp = 0;
        else if (curHp > m_AttrFinal[(int)Engine.FIGHT_STAT.FIGHT_HP_MAX]) curHp = m_AttrFinal[(int)Engine.FIGHT_STAT.FIGHT_HP_MAX];

        m_AttrFinal[(int)Engine.FIGHT_STAT.FIGHT_HP] = curHp;

        BroadcastUpdateAttribute((int)Engine.FIGHT_STAT.FIGHT_HP, m_AttrFinal[(int)Engine.FIGHT_STAT.FIGHT_HP], (int)(curHp - oldHp), type);

        int hp = ToInt0(curHp - oldHp);
        if (hp != 0 && oldHp > 0)
        {
            ChangeHpHud(hp, type);
        }

        Remember_Ataacked(caster, (int)(-1 * deltaFix));

        Buff.BuffEventContext context = new Buff.BuffEventContext();
        Buff.BuffMgr.Instance.HandleBuffEvent(this, Buff.BuffEvent.HpChange, context);
    }

    /// <summary>
    /// Keeps the HP fraction across a max change: at 150/500 = 0.3, raising max to 600 gives HP
    /// 180. Fixed and percent parts are broadcast under the max id and the max id plus 100.
    /// </summary>
    protected virtual void UpdateMaxHP(float fixVal, float percentVal)
    {
        float oldFinal = GetHPPercent();
        UtilsExtends.AccumulateValue(m_AttrFixed, (int)Engine.FIGHT_STAT.FIGHT_HP_MAX, fixVal);
        UtilsExtends.AccumulateValue(m_AttrPercent, (int)Engine.FIGHT_STAT.FIGHT_HP_MAX, percentVal);
        UpdateFinalAttr((int)Engine.FIGHT_STAT.FIGHT_HP_MAX);

        m_AttrFinal[(int)Engine.FIGHT_STAT.FIGHT_HP] = GetAttribute((int)Engine.FIGHT_STAT.FIGHT_HP_MAX) * oldFinal;

        BroadcastUpdateAttribute((int)Engine.FIGHT_STAT.FIGHT_HP, m_AttrFinal[(int)Engine.FIGHT_STAT.FIGHT_HP], 0, 0);

        BroadcastUpdateAttribute((int)Engine.FIGHT_STAT.FIGHT_HP_MAX, m_AttrFixed[(int)Engine.FIGHT_STAT.FIGHT_HP_MAX], 0, 0);
        BroadcastUpdateAttribute((int)Engine.FIGHT_STAT.FIGHT_HP_MAX + 100, m_AttrPercent[(int)Engine.FIGHT_STAT.FIGHT_HP_MAX], 0, 0);
    }

    protected virtual void BroadcastUpdateArmor()
    {
    }

    /// <summary>
    /// HP and max HP have their own paths. Any other id accumulates its fixed and percent parts and
    /// broadcasts their raw totals, percent under id plus 100. It then recomputes the final value
    /// and, for armor, calls the armor broadcast hook.
    /// </summary>
    public void UpdateAttribute(int attrId, float fixVal, float percentVal, int type = 0, EntityBase caster = null)
    {
        if (attrId == (int)Engine.FIGHT_STAT.FIGHT_HP)
        {
            UpdateHP(fixVal, percentVal, type, caster);
        }
        else if (attrId == (int)Engine.FIGHT_STAT.FIGHT_HP_MAX)
        {
            UpdateMaxHP(fixVal, percentVal);
        }
        else
        {
            if (fixVal != 0)
            {
                if (attrId >= 0 && attrId < m_AttrFixed.Length)
                {
                    UtilsExtends.AccumulateValue(m_AttrFixed, attrId, fixVal);
                    BroadcastUpdateAttribute(attrId, m_AttrFixed[attrId]);
                }
            }
            if (percentVal != 0)
            {
                if (attrId >= 0 && attrId < m_AttrPercent.Length)
                {
                    UtilsExtends.AccumulateValue(m_AttrPercent, attrId, percentVal);
                    BroadcastUpdateAttribute(attrId + 100, m_AttrPercent[attrId]);
                }
            }

            UpdateFinalAttr(attrId);

            if (attrId == ((int)Engine.FIGHT_STAT.FIGHT_ARMOR))
            {
                BroadcastUpdateArmor();
            }
        }
    }

    /// <summary>
    /// Ids below 100 address fixed parts and ids from 100 address percent parts at id minus 100. HP
    /// is written straight into the final array.
    /// </summary>
    public virtual void SetAttibute(int attrId, float val)
    {
        if (attrId == (int)Engine.FIGHT_STAT.FIGHT_HP)
        {
            m_AttrFinal[(int)Engine.FIGHT_STAT.FIGHT_HP] = val;
        }
        else if (attrId < 100)
        {
            if (attrId > 0 && attrId < m_AttrFixed.Length)
            {
                m_AttrFixed[attrId] = val;
                UpdateFinalAttr(attrId);
            }
        }
        else
        {
            attrId -= 100;
            if (attrId > 0 && attrId < m_AttrPercent.Length)
            {
                m_AttrPercent[attrId] = val;
                UpdateFinalAttr(attrId);
            }
        }
    }
	
	/// <summary>
	/// Attribute pushes happen only on the judge client in an exact-synced scene. Boss HP in scene
	/// type 12 is also sent to the server together with max HP.
	/// </summary>
	protected void BroadcastUpdateAttribute(int attrId, float val, int deltaHp = 0, int type = 0)
	{
            if (EntityMainRole.Instance.IsJudge && EntityMainRole.Instance.Scene != null  && EntityMainRole.Instance.Scene.ExactSync)
            {
                AttributeManager.Instance.Push(gid, attrId, val, deltaHp, type);
            }

		if(this is EntityMonster&&(this as EntityMonster).isBoss)
		{
			if( EntityMainRole.Instance.Scene.SceneType == 12 )
			{
				if( attrId == (int)Engine.FIGHT_STAT.FIGHT_HP )
				{
					ProtoRequest.On_C2S_Pata_Sync_boss_hp( (int)val,
					                                      GetAttributeAsInt( (int)Engine.FIGHT_STAT.FIGHT_HP_MAX) );
				}
			}
		}
	}
	
	/// <summary>
	/// Final is fixed plus fixed times percent, floored at zero. A speed change is copied into the
	/// move speed and the nav agent. When armor reaches zero on an entity that is neither a player
	/// nor the main role and has positive max armor, three buffs are added, each lasting the
	/// monster's pojiatime from now.
	/// </summary>
	protected virtual void UpdateFinalAttr(int attrId)
	{
		if (attrId >= 0 && attrId < m_AttrFinal.Length)
		{
			float fixedBase = m_AttrFixed[attrId];
			float percentBase = m_AttrPercent[attrId];

			float final = fixedBase + fixedBase * percentBase;
			m_AttrFinal[attrId] = final < 0 ? 0 : final;
	
			if (attrId == (int)Engine.FIGHT_STAT.FIGHT_SPEED)
			{
				m_moveSpeed = m_AttrFinal[attrId];
				if (m_kNavMeshAgent != null)
				{
					m_kNavMeshAgent.speed = m_moveSpeed;
				}
			}

			if (attrId == (int)Engine.FIGHT_STAT.FIGHT_ARMOR && final <= 0 && 
			    this.entityType != (int)ROLE_TYPE.MAINROLE_TYPE && this.entityType != (int)ROLE_TYPE.PLAYER_TYPE &&
			    GetAttribute((int)Engine.FIGHT_STAT.FIGHT_ARMOR_MAX) > 0)	//破甲
            {
                //生成破甲的效果
                MonsterVo monsterVo = DataEntry.monsterModel.GetMonsterVo(m_protoId);

                Buff.BuffBase buff = Buff.BuffMgr.Instance.CreateBuff(CONST_BUFF_ID_POJIA_1, this, "", new object[] { });
                buff.SetLifeTime(Time.time + monsterVo.pojiatime);
                Buff.BuffMgr.Instance.AddBuff(this, buff, true);

                Buff.BuffBase buff2 = Buff.BuffMgr.Instance.CreateBuff(CONST_BUFF_ID_POJIA_2, this, "", new object[] { });
                buff2.SetLifeTime(Time.time + monsterVo.pojiatime);
                Buff.BuffMgr.Instance.AddBuff(this, buff2, true);

                Buff.BuffBase buff3 = Buff.BuffMgr.Instance.CreateBuff(CONST_BUFF_ID_POJIA_3, this, "", new object[] { });
                buff3.SetLifeTime(Time.time + monsterVo.pojiatime);
                Buff.BuffMgr.Instance.AddBuff(this, buff3, true);
            }
		}
	}

	public virtual void ShowBossHp(float final)
	{

	}
	
	/// <summary>
	/// Copies only when the target array has the same length.
	/// </summary>
	public void CopyAttrs(float[] array)
	{
		if (null != array && m_AttrFinal.Length == array.Length)
		{
			System.Array.Copy(m_AttrFinal, array, array.Length);
		}
	}

    public float GetAttribute(int attrId)
	{
		if (attrId >= 0 && attrId < m_AttrFinal.Length)
		{
			return m_AttrFinal[attrId];
		}
		return 0;
	}

    public float GetFixedAttribute(int attrId)
    {
        if (attrId >= 0 && attrId < m_AttrFixed.Length)
        {
            return m_AttrFixed[attrId];
        }
        return 0;
    }

	/// <summary>
	/// 得到血量百分比 
	/// </summary>
	/// <returns></returns>
	public float GetHPPercent()
	{
        float result = m_AttrFinal[(int)Engine.FIGHT_STAT.FIGHT_HP] / m_AttrFinal[(int)Engine.FIGHT_STAT.FIGHT_HP_MAX];

        return (result <= 1 && result >= 0) ? result : 1;
	}
	
    public int GetAttributeAsInt(int attrId)
	{
		if (attrId >= 0 && attrId < m_AttrFinal.Length)
		{
			return (int)m_AttrFinal[attrId];
		}
		return 0;
	}
	
	
	/// <summary>
	/// Movement speed is scaled by 1.4 in scene type 1 and capped to 0.9 times while shooting: base
	/// 5 in that scene while shooting gives 4.5. The setter needs a nav agent.
	/// </summary>
	public virtual float Speed
	{
		get
		{
            float tmp = 1f;
            if (SceneController.Instance.CurrentScene != null && SceneController.Instance.CurrentScene.SceneType == 1)
            {
                tmp = 1.4f;
            }

            if (IsShooting())
            {
                float ccMax = 0.9f;
                if(tmp > ccMax) tmp = ccMax;
            }
            return m_moveSpeed * tmp;
		}
        set
        {
            m_moveSpeed = value;
            m_kNavMeshAgent.speed = m_moveSpeed;
        }
	}
	
	
	
	public int Index
	{
		get { return m_index; }
		set { m_index = value;}
	}
	
	public int Group
	{
		get { return m_group; }
		set { m_group = value;}
	}

	public int Intype
	{
		get { return m_Intype; }
		set { m_Intype = value;}
	}
	
	public NavMeshAgent navMeshAgent
	{
		get
		{
			return m_kNavMeshAgent;
		}
	}

	/// <summary>
    /// 是否为boss
	/// </summary>
	/// <returns></returns>
	public virtual bool ImBoss()
	{
		return false;
	}
	/// <summary>
	/// Picks the HUD style from scene and role. City scenes separate the main role, players, NPCs
	/// and others. Elsewhere players split into teammate or enemy by camp, other same-camp entities
	/// count as pets, then come bosses and the normal style.
	/// </summary>
	public virtual void ShowHp(bool isShow)
	{
		if (isShow)
		{
			if(DataEntry.roleModel.SceneType == (int)SceneType.CITY)
			{
				if( this as EntityMainRole != null )
		            m_kHud = UGUIHUDManager.GetInstance().AddHud(this.gameObject, this.m_kPropsProxy.nameHeight,  1.0f, UGUIHud.HUD_TYPE.MAINROLE_IN_CITY, gid);
				else if( this as EntityPlayer != null )
					m_kHud = UGUIHUDManager.GetInstance().AddHud(this.gameObject, this.m_kPropsProxy.nameHeight,  1.0f, UGUIHud.HUD_TYPE.PLAYER_IN_CITY, gid);
				else if( this as EntityNPC != null )
					m_kHud = UGUIHUDManager.GetInstance().AddHud(this.gameObject, this.m_kPropsProxy.nameHeight,  1.0f, UGUIHud.HUD_TYPE.NPC, gid);
				else
		            m_kHud = UGUIHUDManager.GetInstance().AddHud(this.gameObject, this.m_kPropsProxy.nameHeight, 1.0f, UGUIHud.HUD_TYPE.NORMAL, gid);

			}
			else
			{
				if( this as EntityMainRole != null )
				{
		            m_kHud = UGUIHUDManager.GetInstance().AddHud(this.gameObject, this.m_kPropsProxy.nameHeight, 1.0f, UGUIHud.HUD_TYPE.MAINROLE_IN_DUNGEON, gid);
				}
				else if( this as EntityPlayer != null )
				{	
					if( (this as EntityPlayer).camp == EntityMainRole.Instance.camp )
						m_kHud = UGUIHUDManager.GetInstance().AddHud(this.gameObject, this.m_kPropsProxy.nameHeight, 1.0f, UGUIHud.HUD_TYPE.TEAMMATE, gid);
					else
						m_kHud = UGUIHUDManager.GetInstance().AddHud(this.gameObject, this.m_kPropsProxy.nameHeight, 1.0f, UGUIHud.HUD_TYPE.ENEMY, gid);
				}
				else if( camp == EntityMainRole.Instance.camp )
		           m_kHud = UGUIHUDManager.GetInstance().AddHud(this.gameObject, this.m_kPropsProxy.nameHeight, 1.0f, UGUIHud.HUD_TYPE.PET, gid);
				else if( ImBoss() )
		            m_kHud = UGUIHUDManager.GetInstance().AddHud(this.gameObject, this.m_kPropsProxy.nameHeight, 1.0f, UGUIHud.HUD_TYPE.BOSS, gid);
				else
		            m_kHud = UGUIHUDManager.GetInstance().AddHud(this.gameObject, this.m_kPropsProxy.nameHeight, 1.0f, UGUIHud.HUD_TYPE.NORMAL, gid);
			}
		}
		else
		{
            UGUIHUDManager.GetInstance().RemoveHud(this.gameObject);

		}
	}


	public Vector3 AutoAimDirection
	{
		get { return m_autoAimDirection; }
	}
	public int ProtoId
	{
		get { return m_protoId; }
	}

	public virtual void SetGunHoldTypeOnSkilling(SKILL_GUN_HOLD_STATE type)
	{
	}
    /// <summary>
    /// DEAD first clears every other status. The new status becomes current directly, even if a
    /// higher one stays in the set, and its behaviour runs with the extra arguments. Layouts:
    /// HITBACK (dis, t, dx, dy, dz), HITDOWN (x, z), HITFLY (dis, height, t, dx, dy, dz, distype),
    /// FLOATING (flyT, holdT, x, y, z). Values must be boxed floats (an int for distype) or the
    /// unboxing cast throws; a wrong count sets the status without motion.
    /// </summary>
    public void SetETBStatus(int status, params object[] list)
    {
        if (status == (int)ETB.ETBStatus.ETBS_DEAD)
        {
            m_ETBStatusDic.Clear();
        }

        m_ETBStatus = status;
        m_ETBStatusDic[status] = true;
        ActiveETBStatus(false, list);
    }
    /// <summary>
    /// Ending HouYang, faint, hit or death statuses continues their action; ending DIZZY restarts
    /// actions 2 and 3. The highest remaining status then becomes current and reactivates without
    /// arguments. HouYang, faint and dizzy play again, while the hit and floating statuses resume
    /// without new motion.
    /// </summary>
    public void RemoveETBStatus(int status)
    {
        switch (status)
        {
             case (int)ETB.ETBStatus.ETBS_HOUYANG:
             case (int)ETB.ETBStatus.ETBS_FAINT:
             case (int)ETB.ETBStatus.ETBS_HITBACK:
             case (int)ETB.ETBStatus.ETBS_HITDOWN:
             case (int)ETB.ETBStatus.ETBS_HITFLY:
             case (int)ETB.ETBStatus.ETBS_DEAD:
             case (int)ETB.ETBStatus.ETBS_FLOATING:
                ActionContinue(ETBStatus2ActionID(status));
                break;
            case (int)ETB.ETBStatus.ETBS_DIZZY:
                ActionBegin_Const(2, true);
                ActionBegin_Const(3, true);
                break;
        }
        m_ETBStatusDic.Remove(status);
        m_ETBStatus = PickETBStatus();
        ActiveETBStatus(true);
    }
    /// <summary>
    /// Returns -1 without a ModAction. Otherwise the status's action event is resolved to its full
    /// id; unlisted statuses resolve event -1.
    /// </summary>
    private int ETBStatus2ActionID(int status)
    {
        if (m_ModAction == null)
        {
            return -1;
        }

        switch (status)
        {
            case (int)ETB.ETBStatus.ETBS_HOUYANG:
                return m_ModAction.GetFullEventId(20);
            case (int)ETB.ETBStatus.ETBS_FAINT:
                return m_ModAction.GetFullEventId(22);
            case (int)ETB.ETBStatus.ETBS_HITBACK:
                return m_ModAction.GetFullEventId(23);
            case (int)ETB.ETBStatus.ETBS_HITDOWN:
                return m_ModAction.GetFullEventId(25);
            case (int)ETB.ETBStatus.ETBS_HITFLY:
                return m_ModAction.GetFullEventId(24);
            case (int)ETB.ETBStatus.ETBS_DIZZY:
                return m_ModAction.GetFullEventId(21);
            case (int)ETB.ETBStatus.ETBS_DEAD:
                return m_ModAction.GetFullEventId(26);
        }
        return m_ModAction.GetFullEventId(-1);
    }
    public int GetETBStatus()
    {
        return m_ETBStatus;
    }
    /// <summary>
    /// Returns the largest active status, or 0 when none is left.
    /// </summary>
    private int PickETBStatus()
    {
        int status = 0;
        foreach (int a in m_ETBStatusDic.Keys)
        {
            if (a > status)
            {
                status = a;
            }
        }
        return status;
    }
    /// <summary>
    /// Starts the behaviour of the current status. Statuses with no case here, DEAD included, take
    /// the default branch: stop moving and restart actions 2 and 3.
    /// </summary>
    private void ActiveETBStatus(bool bResume, params object[] list)
    {
		switch( (int)m_ETBStatus )
		{
            case (int)ETB.ETBStatus.ETBS_HOUYANG:
                {
                    HouYang();
                    break;
                }
            case (int)ETB.ETBStatus.ETBS_FAINT:
                {
                    YingZhi();
                    break;
                }
            case (int)ETB.ETBStatus.ETBS_HITBACK:
                {
                    if (list.Length == 5)
                    {
                        Vector3 dir = Vector3.zero;
                        dir.Set((float)list[2], (float)list[3], (float)list[4]);
                        HitBack((float)list[0], dir, (float)list[1]);
                    }
                    break;
                }
            case (int)ETB.ETBStatus.ETBS_HITDOWN:
                {
                    if (list.Length == 2)
                    {
                        HitDown((float)list[0], (float)list[1]);
                    }
                    break;
                }
            case (int)ETB.ETBStatus.ETBS_HITFLY:
                {
                    if (list.Length == 7)
                    {
                        Vector3 dir = Vector3.zero;
                        dir.Set((float)list[3], (float)list[4], (float)list[5]);
                        HitFly((float)list[0], (float)list[1], dir, (float)list[2],(int)list[6]);
                    }
                    break;
                }
            case (int)ETB.ETBStatus.ETBS_DIZZY:
                {
                    Dizzy();
                    break;
                }
            case (int)ETB.ETBStatus.ETBS_NORMAL:
                {
                    if (bResume)
                    {
						
                    }
                    break;
                }
            case (int)ETB.ETBStatus.ETBS_FLOATING:
                {
                    if (list.Length == 5)
                    {
                        float flyT = (float)list[0];
                        float holdT = (float)list[1];
                        float fx = (float)list[2];
                        float fy = (float)list[3];
                        float fz = (float)list[4];
                        Vector3 targetPos = new Vector3(fx, fy, fz);
                        Vector3 dir = Vector3.zero;
                        if (targetPos != Vector3.zero)
                        {
                            dir = targetPos - this.position;
                        }
                        this.Floating(dir, flyT, holdT);
                    }
                    break;
                }
            case ((int)ETB.ETBStatus.ETBS_NO_MOVE):
                {

                    break;
                }
			default:
			    MoveStop(true);
				
				ActionBegin_Const(2, true);
							
				ActionBegin_Const(3, true);
				
				break;
		}
    }
	
	/// <summary>
	/// Each call adds one deny. Denying twice and undenying once leaves the type denied; force
	/// removes it at once.
	/// </summary>
	public void DenySkillType(int type)
	{
        int a;
        m_denySkillType.TryGetValue(type, out a);
        m_denySkillType[type] = a + 1;
	}
	public void UnDenySkillType(int type, bool force)
	{
        if (force)
        {
            m_denySkillType.Remove(type);
            return ;
        }
 
        int a;
		if( m_denySkillType.TryGetValue(type,out a) )
		{
            if (a > 1)
            {
                m_denySkillType[type] = a-1;
            }
            else
            {
                m_denySkillType.Remove(type);
            }
 		}
	}
	
	/// <summary>
	/// Entries at zero or below are removed on read and count as allowed.
	/// </summary>
	public bool IsSkillTypeDeny( int type)
	{
		int a;
		if( m_denySkillType.TryGetValue(type, out a) )
		{
			if( a <= 0 )
			{
				m_denySkillType.Remove (type);
				return false;
			}
			return true;
		}	
		return false;
	}
	
	Dictionary<int, float> m_skillCDRateDic;
	
	
	private int BuffStatus2ActionId(int buffStatusId)
	{
		switch( (int)m_ETBStatus )
		{
		case (int)ETB.ETBStatus.ETBS_HITBACK:
			return 0;
		case (int)ETB.ETBStatus.ETBS_HITDOWN:
			return 0;
		case (int)ETB.ETBStatus.ETBS_DIZZY:
			return 0;
		case (int)ETB.ETBStatus.ETBS_HITFLY:
			return 0;
		}
		return 0;
	}

	
	
	public void SetAutoAimTime( float t ) 
	{ 
		m_lastAutoAimTime = t; 
	}
	public float GetLastAutoAimTime() 
	{  
		return m_lastAutoAimTime; 
	}
    public Vector3 BornPos
    {
        get { return m_bornPos; }
        set { m_bornPos = value; }
    }
	
	/// <summary>
	/// Movement is blocked by scripted motion, gravity, a -1 deny, zero speed, animation-driven
	/// move mode (mode 1) and the blocking statuses.
	/// </summary>
	public bool CanMove()
	{
        if (inAir || inFloating || inHitBack || inHitFly)
        {
            return false;
        }

        if (ingravity)
        {
            return false;
        }

        if (IsSkillTypeDeny(-1))
        {
            return false;
        }

        if (this.Speed <= 0)
        {
            return false;
        }

		if(m_ModMove.GetMoveEventMode() == 1)
		{
			return false;
		}

        switch (m_ETBStatus)
        {
            case (int)ETB.ETBStatus.ETBS_DEAD:
                return false;
            case (int)ETB.ETBStatus.ETBS_DIZZY:
                return false;
            case (int)ETB.ETBStatus.ETBS_HITBACK:
                return false;
            case (int)ETB.ETBStatus.ETBS_HITDOWN:
                return false;
            case (int)ETB.ETBStatus.ETBS_HITFLY:
                return false;
            case (int)ETB.ETBStatus.ETBS_FAINT:
                return false;
            case (int)ETB.ETBStatus.ETBS_INTERACTION:
                return false;
            case (int)ETB.ETBStatus.ETBS_FLOATING:
                return false;
        }
		return true;
	}
	
	public bool IsOnNavmesh()
    {

		if( null == m_kNavMeshAgent || !m_kNavMeshAgent.enabled || !m_kNavMeshAgent.gameObject.activeSelf )
			return false;
        // Counts as on the navmesh when a navmesh point in any area lies within 0.5.
        bool b = NavMesh.SamplePosition(position, out m_tmphit, 0.5f, -1);
	    return b;
	}
	
	public bool IsNavMoving()
	{
		return m_isNavMoing;
	}
	
	public float GetRemainDistance()
	{
		return m_kNavMeshAgent.remainingDistance;
	}
	
	public bool IsNavArrive()
	{
		// Needs the remaining distance to be exactly zero.
		return m_kNavMeshAgent != null && m_kNavMeshAgent.remainingDistance == 0;
	}
	
	public void StopNav()
	{
		if(IsOnNavmesh())
		{
			m_kNavMeshAgent.Stop(true);
            m_kNavMeshAgent.ResetPath();
		}
	}
	
	/// <summary>
	/// Raycasts along the navmesh from the ground point under this entity to the target at the same
	/// height. Returns true when nothing blocks the ray. endPos is the blocking point or the
	/// target, with the target's original height, so callers use it to clamp destinations.
	/// </summary>
	public bool CanSee(Vector3 pos, out Vector3 endPos)
	{
		NavMeshHit hit;
		bool bRet = false;
		
        Vector3 from = GetVerticalPos(position);
		Vector3 to = pos;
		to.y = from.y;
		
		bRet = NavMesh.Raycast(from, to, out hit, -1);
        
		if(bRet)
        {
			//丢失视线,目标被墙壁挡住了
			endPos = hit.position;
        }else{
			//可见
			endPos = to;
        }
		endPos.y = pos.y;

        return !bRet;
	}

	
	public bool TakeCover()
	{
		NavMeshHit hit;
		// Sends the agent to the nearest navmesh edge when one is found.
		bool bRet = m_kNavMeshAgent.FindClosestEdge(out hit);
		if(bRet)
			m_kNavMeshAgent.SetDestination(hit.position);
		return bRet;
	}
	
	/// <summary>
	/// Same blocks as CanMove except speed, plus a skill-set rotation lock.
	/// </summary>
	public bool CanCtrlRotation()
	{
		if (inAir)
		{
			return false;
		}

        if (m_rotation_deny_by_skill)
        {
            return false;
        }

		if(	inAir	)
			return false;
		
		if(	ingravity	)
			return false;
		
		if( this.IsSkillTypeDeny(-1) )
			return false;

        if (m_ModMove.GetMoveEventMode() == 1) //由动画驱动移动 则不转身
        {
            return false;
        }

        switch (m_ETBStatus)
		{
            case (int)ETB.ETBStatus.ETBS_DEAD:
                return false;
            case (int)ETB.ETBStatus.ETBS_DIZZY:
                return false;
            case (int)ETB.ETBStatus.ETBS_HITBACK:
                return false;
            case (int)ETB.ETBStatus.ETBS_HITDOWN:
                return false;
            case (int)ETB.ETBStatus.ETBS_HITFLY:
                return false;
            case (int)ETB.ETBStatus.ETBS_FAINT:
                return false;
            case (int)ETB.ETBStatus.ETBS_INTERACTION:
                return false;
            case (int)ETB.ETBStatus.ETBS_FLOATING:
                return false;
        }
        return true;
	}

    public void RotationDenyBySkill(bool b)
    {
        m_rotation_deny_by_skill = b;
    }

    public float m_last_player_self_use_skill_tick = 0;
    public float m_last_shoot_tick = 0;
    public bool IsShooting()
    {
        // Counts as shooting for 333 server ticks after the last shot; Speed uses this for its
        // cap.
        return TimeManager.Instance.ServerTick <= m_last_shoot_tick + 333;
    }

    /// <summary>
    /// Wraps the difference into the range -180 to 180 and steps at most ROTATION_SPEED. From 350
    /// to 10 the difference becomes +20, so 10 is returned; from 0 to 100 the result is 25.
    /// </summary>
    private float RotateOneFrame(float fromEulerAnglesY, float toEulerAnglesY)
    {
        float d = toEulerAnglesY - fromEulerAnglesY;
        while (Math.Abs(d) > 180)
        {
            d -= Mathf.Sign(d) * 360;
        }
        if (System.Math.Abs(d) <= ROTATION_SPEED)
        {
            return toEulerAnglesY;
        }
        else
        {
            return fromEulerAnglesY + Mathf.Sign(d) * ROTATION_SPEED;
        }
    }
    /// <summary>
    /// Changes the scope's active state only while m_bIsLaserScopeOn is true.
    /// </summary>
    protected void SetLaserScope(bool value)
    {
        if (null != m_kLaserScopeTrans)
        {
            if (m_bIsLaserScopeOn)
            {
                if (value)
                    UtilsExtends.SetActiveExt(m_kLaserScopeTrans.gameObject, value);
                else
                    UtilsExtends.SetActiveExt(m_kLaserScopeTrans.gameObject, false);
            }
        }
    }

    public bool LaserScopeOn
    {
        get { return m_bIsLaserScopeOn; }
        set
        {
            m_bIsLaserScopeOn = value;
            SetLaserScope(value);
        }
    }

    public virtual void ShowHitEffect()
    {
        
    }

    /// <summary>
    /// Setting true starts a fall only when the entity is at least 0.3 above the ground point below
    /// it, recorded as the fall's end. At 0.2 above, the flag stays false and no fall happens.
    /// Setting false always clears it.
    /// </summary>
    public bool inAir
    {
        set
        {
            if (value)
            {

                fixGroundFromPos = position;
                fixGroundToPos = GetVerticalPos(fixGroundFromPos);
                if (position.y - fixGroundToPos.y >= 0.3f)
                {
                    m_inAir = true;
                }
                else
                {
                    m_inAir = false;
                }
            }
            else
            {
                m_inAir = false;
            }
        }
        get { return m_inAir; }
    }
    private bool m_inAir = false;

    private Vector3 fixGroundToPos;
    private Vector3 fixGroundFromPos;
    public Vector3 fixGroundV0;
    public Vector3 fixGroundG;
    /// <summary>
    /// Drop from rest under the default gravity; a 2-unit fall lasts about 0.38 s.
    /// </summary>
    public void TryFixAir()
    {
        TryFixAir(Vector3.zero, Vector3.down * 27.33f);
    }

    public void TryFixAir(Vector3 v0, Vector3 g)
    {
        fixGroundG = g;
        fixGroundV0 = v0;
        fixGroundTimeCount = 0f;

        inAir = true;
    }
    private float fixGroundTimeCount = 0f;
    /// <summary>
    /// Follows the fall set by TryFixAir. Once below the ground point it snaps onto it and clears
    /// the flag.
    /// </summary>
    public void UpdateFixToGround(float dt)
    {
        if (this.m_inAir)
        {
            fixGroundTimeCount += dt;
            Vector3 calcPos = fixGroundFromPos + fixGroundV0 * fixGroundTimeCount + fixGroundG * fixGroundTimeCount * fixGroundTimeCount * 0.5f;
            if (calcPos.y - fixGroundToPos.y < 0)
            {
                inAir = false;
                calcPos = fixGroundToPos;
            }
            SetPosition(calcPos);
        }
    }

    private bool ingravity = false;
    private float gravityTime = 0f;
    private float gravityTimeCount = 0f;
    private Vector3 gravityToDir;
    private Vector3 gravityFromPos;
    private Vector3 gravityToPos;
    private Vector3 gravityV0;
    private Vector3 gravityG;
    private Vector3 hitflyToDir;
    private Vector3 hitflyFromPos;
    private Vector3 hitflyVx;
    private Vector3 hitflyVy;
    private Vector3 hitflyGx;
    private Vector3 hitflyGy;

    /// <summary>
    /// Pulls the entity toward a point at constant speed v. Already within radius, it stays put.
    /// Otherwise the goal is a random point within radius of toPos, probed 0.5 past and stepped
    /// back 0.5, so a wall stops it short. The pull lasts distance / v, so 6 at 4 per second takes
    /// 1.5 s, then holds at the goal until EndGravity starts the fall.
    /// </summary>
    public void BeginGravity(Vector3 toPos, float v, float radius = 0f)
    {
        ingravity = true;
        inAir = false;

        if (UtilsExtends.DistanceOnXZ(toPos, position) <= radius)
        {
            gravityFromPos = position;
            gravityToPos = position;
            gravityV0 = Vector3.zero;
            gravityTime = 0f;
        }
        else
        {
            toPos = UtilsExtends.RandomPos(toPos, radius);
            gravityFromPos = position;
            gravityToDir = toPos - gravityFromPos;

            Vector3 offsetPos = toPos + gravityToDir.normalized * 0.5f;
            CanSee(offsetPos, out offsetPos);
            offsetPos = offsetPos - gravityToDir.normalized * 0.5f;

            gravityToPos = offsetPos;

            gravityToDir = gravityToPos - gravityFromPos;
            gravityV0 = gravityToDir.normalized * v;
            float distance = Vector3.Distance(gravityToPos, gravityFromPos);

            float t = distance / v;
            gravityTime = t;
            gravityTimeCount = 0f;
            gravityG = Vector3.zero;
        }
    }
    public void EndGravity()
    {
        ingravity = false;

        TryFixAir();
    }
    public void UpdateGravity(float dt)
    {
        if (ingravity)
        {
            gravityTimeCount += dt;
            if (gravityTimeCount <= gravityTime)
            {
                SetPosition(gravityFromPos + gravityV0 * gravityTimeCount + gravityG * gravityTimeCount * gravityTimeCount * 0.5f);
            }
            else
            {
                SetPosition(gravityToPos);
            }
        }
    }

	protected float m_armor_recover_count = CONST_ARMOR_RECOVER_INTERVAL;
	/// <summary>
	/// Regenerates armor as described at its constants, only when not exact-synced or on the judge.
	/// Armor below 1 is not regenerated here.
	/// </summary>
	protected void UpdateArmor(float dt)
    {
        if (m_scene != null)
        {
            if (!m_scene.ExactSync || (EntityMainRole.Instance.IsJudge))
            {
				m_armor_recover_count -= dt;
				if( m_armor_recover_count <= 0 )
				{
					m_armor_recover_count = CONST_ARMOR_RECOVER_INTERVAL;
					AIMemory memory = GetAIMemory();
					if( memory != null )
					{
						if( Time.time >= memory.lastHitedTime + CONST_ARMOR_RECOVER_WAIT_TIME &&
						    GetAttribute( (int)FIGHT_STAT.FIGHT_ARMOR ) >= 1 )  //护盾恢复
						{
							float added = (GetAttribute( (int)FIGHT_STAT.FIGHT_ARMOR_MAX )* CONST_ARMOR_RECOVER_PERCENTVAL );
							added = Mathf.Min( added, GetAttribute( (int)FIGHT_STAT.FIGHT_ARMOR_MAX ) - GetAttribute( (int)FIGHT_STAT.FIGHT_ARMOR ) );
							if( added > 0 )
								UpdateAttribute( (int)FIGHT_STAT.FIGHT_ARMOR, added, 0, 0, null );
						}
					}
				}
            }
        }
    }


	/// <summary>
	/// Bosses accept by subtype: full bosses take everything, mini bosses refuse GROWUP and tender
	/// bosses take only TENDER and BIRD. Players on a carrier and every carrier, goods and
	/// birthplace type refuse all buff logic types.
	/// </summary>
	public bool CanAddLogicType(int buffLogicType)
    {
        if (entityType == (int)ROLE_TYPE.BOSS_TYPE)
        {
            MonsterVo vo = DataEntry.monsterModel.GetMonsterVo(m_protoId);
            switch (vo.mtype2)
            {
                case (int)MONSTER_TYPE2.MONSTER_TYPE2_BOSS:
                    return true;
                case (int)MONSTER_TYPE2.MONSTER_TYPE2_BOSS_MINI:
                    return !(buffLogicType == (int)Buff.BUFF_LOGIC_TYPE.BUFF_LOGIC_TYPE_GROWUP);
                case (int)MONSTER_TYPE2.MONSTER_TYPE2_BOSS_TENDER:
                    return buffLogicType == (int)Buff.BUFF_LOGIC_TYPE.BUFF_LOGIC_TYPE_TENDER || buffLogicType == (int)Buff.BUFF_LOGIC_TYPE.BUFF_LOGIC_TYPE_BIRD;
                default:
                    return true;
            }
        }

        if(this is EntityPlayer && (this as EntityPlayer).isOnCarrier)
        {
            return false;
        }

        if (entityType == (int)ROLE_TYPE.CARRIER_TYPE 
            || entityType == (int)ROLE_TYPE.GOODS_TYPE
            || entityType == (int)ROLE_TYPE.RARE_CARRIER_TYPE
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE 
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_BLUE 
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_RED
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_RED1
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_RED2
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_RED3
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_BLUE1
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_BLUE2
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_BLUE3
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_BLUE4
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_NEUTRALITY1
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_NEUTRALITY2
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_NEUTRALITY3
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_NEUTRALITY4
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_NEUTRALITY5
            || entityType == (int)ROLE_TYPE.CARRIER_BIRTHPLACE_NEUTRALITY6)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Bit 1 of type shows a block instead of a number. Healing shows green. Damage is added to the
    /// total and shown red for the main role, yellow otherwise, with a prefix from bits 2 and 8:
    /// both give ZHIMINGYIJI, 2 alone CRIT and 8 alone POJI. For example, type 10 gives
    /// ZHIMINGYIJI.
    /// </summary>
    public void ChangeHpHud(int hp, int type)
    {
        if (m_kHud != null)
        {
            if (1 == (type & 1))
            {
                m_kHud.ApplyHitResult(UGUIHUDManager.HIT_RESULT.BLOCK);
            }
            else
            {
                if (hp == 0)
                {
                    return;
                }

                float percent = (float)GetAttribute((int)Engine.FIGHT_STAT.FIGHT_HP) / GetAttribute((int)Engine.FIGHT_STAT.FIGHT_HP_MAX);

                if (hp > 0)
                {
                    m_kHud.ApplyDamage(hp, percent, FONT_STYLE.GREEN_NUMBER, FONT_PREFIX_STYLE.NONE);
                }
                else
                {
                    m_damageCount += Mathf.Abs(hp);
                    FONT_STYLE fontArmor = (FONT_STYLE)(m_entityType == (int)ROLE_TYPE.MAINROLE_TYPE ? FONT_STYLE.RED_NUMBER : FONT_STYLE.YELLOW_NUMBER);
                    FONT_PREFIX_STYLE fontPrefix = FONT_PREFIX_STYLE.NONE;

                    if(2 == (type & 2) && 8 == (type & 8))
                    {
                        fontPrefix = FONT_PREFIX_STYLE.ZHIMINGYIJI;
                    }
                    else if(2 == (type & 2) && 8 != (type & 8))
                    {
                        fontPrefix = FONT_PREFIX_STYLE.CRIT;
                    }
                    else if(2 != (type & 2) && 8 == (type & 8))
                    {
                        fontPrefix = FONT_PREFIX_STYLE.POJI;
                    }
                    m_kHud.ApplyDamage(-hp, percent, fontArmor, fontPrefix);
                }
            }
        }
    }

    /// <summary>
    /// Samples the navmesh within 30 of pos. The sample is returned once the X or height difference
    /// is within 0.05 or recursion runs out. Otherwise the query height drops by the X difference
    /// squared over the height difference and it tries again, up to 3 more times. With no sample,
    /// pos comes back unchanged.
    /// </summary>
    public Vector3 GetVerticalPos(Vector3 pos, int recN = 3)
    {
        if (NavMesh.SamplePosition(pos, out m_tmphit, 30, -1))
        {
            Vector3 tmppos = m_tmphit.position;
            float x = pos.x - tmppos.x;
            float y = pos.y - tmppos.y;
            if (x <= 0.05f || y <= 0.05f || recN == 0)
            {
                return tmppos;
            }
            else
            {
                pos.y = tmppos.y - x * x / y;
                return GetVerticalPos(pos, recN - 1);
            }
        }
        return pos;
    }

	/// <summary>
	/// Hides by switching to the dissolve shader at power 100 instead of deactivating the object,
	/// and toggles the HUD bar to match.
	/// </summary>
	public void SetActive( bool value )
	{
        if (isAcitve == value) return;
        isAcitve = value;
		
        if (null != this.gameObject)
        {
		    if (isAcitve)
				ResetMeshRenderer();
		    else
		    	SetMeshRenderer(100);
        } 

        if (null != m_kHud)
        {
            UtilsExtends.SetActiveExt(m_kHud.HudBar, value);
        }
	}

	public PropsProxy propsProxy
	{
		get
		{
			return m_kPropsProxy;
		}
	}



	public virtual bool IsPlayerControlMove()
	{
		return false;
	}
	public virtual bool IsPlayerSelfUsingSkill()
	{
		return false;
	}
	
	public virtual bool CanFindOut()
	{
		return true;
	}


    /// <summary>
    /// Adds rate times the master's value to this entity's fixed part for ids 1 to 24, skipping
    /// speed and zero values. A player master lends final values and others lend fixed parts:
    /// attack 200 at rate 0.3 adds 60.
    /// </summary>
    public virtual void InheritAttribute(EntityBase master, float rate)
    {
        if (rate <= 0) return;
        bool isPlayer = master.entityType == (int)ROLE_TYPE.PLAYER_TYPE || master.entityType == (int)ROLE_TYPE.MAINROLE_TYPE;

        for (int attrId = 1; attrId < 25; attrId++)
        {
            if (attrId == (int)FIGHT_STAT.FIGHT_SPEED) continue;

            float attr = isPlayer ? master.GetAttribute(attrId) : master.GetFixedAttribute(attrId);
            if (attr == 0) continue;
            attr *= rate;
            UpdateAttribute(attrId, attr, 0f);
        }
    }
	
	
	public void SetBuffDenyType(int type)
	{
		m_denyBuffType = type;
	}
	
	/// <summary>
	/// The target computes the spot, so in GetPursuitPos "this" is the pursued entity and the
	/// argument is the pursuer.
	/// </summary>
	public void Pursuit(EntityBase target, bool bRefreshDir = false)
	{
        Vector3 cp = target.GetPursuitPos(this, bRefreshDir);
        MoveTo(cp);
	}

    public void Wander()
    {
        Vector3 tp = UtilsExtends.RandomPos(this.position, 3f);
        MoveTo(tp);
    }

    /// <summary>
    /// Takes a slot in this entity's formation book for the pursuer, using angle 777 and the
    /// pursuer's skill range around world forward. If the pursuer is more than 90 degrees around
    /// from the slot's line to this entity, it heads straight for the slot. Otherwise the target
    /// point is the slot plus twice this entity's offset projected onto the pursuer's offset.
    /// </summary>
    public Vector3 GetPursuitPos(EntityBase target, bool bRefreshDir = false)
    {
        Vector3 fakeTgtPos = GetFormatPos(target, 777f, target.GetAIMemory().curSkillRange, false);
        Vector3 selfdis = this.position - fakeTgtPos;
        Vector3 tgtdis = target.position - fakeTgtPos;
        float angle = Vector3.Angle(selfdis, tgtdis);
        if (angle > 90f) return fakeTgtPos;

        tgtdis = Vector3.Project(selfdis, tgtdis);
        
            return fakeTgtPos + tgtdis * 2f;
    }
	
	/// <summary>
	/// Runs death only for an entity whose status is already DEAD.
	/// </summary>
	public void TryDie(EntityBase killer)
	{
        if (this.isDead)
		{
			AniDie(killer);
		}
	}


    /// <summary>
    /// Rates are stored as 1 plus the sum of changes. The skill type's rate and the passive rate
    /// under -2 combine as type + passive - 1, floored at 0: 0.8 and 0.9 give 0.7.
    /// </summary>
    public float GetSkillCDRate(int skillType)
    {
        float tmp = 1;
        if (!m_skillCDRateDic.TryGetValue(skillType, out tmp))
        {
            tmp = 1;
        }

        float passive = 1;
        if (!m_skillCDRateDic.TryGetValue(-2, out passive))
        {
            passive = 1;
        }
        return Mathf.Max(0, tmp + passive - 1);
    }
    
	public float GetSkillCDRate(int skillId, int skillLv)
	{
        SkillInfo skillInfo = DataEntry.skillsModel.GetSkillInfo(skillId);
        if (skillInfo == null) return 1;
        return GetSkillCDRate(skillInfo.skillType);
	}

    /// <summary>
    /// Adds to the stored rate, starting from 1: adding -0.2 to a new type stores 0.8.
    /// </summary>
    public void AddSkillCDRate(int skillType, float rate)
    {
        float tmp = 1;
        if (!m_skillCDRateDic.TryGetValue(skillType, out tmp))
        {
            tmp = 1;
        }
        float tmp2 = tmp + rate;
        m_skillCDRateDic[skillType] = tmp2;
    }

	public virtual int CurrentWeaponType
	{
		get
		{
			return 1; //WEPONE_VO.TYPE_MELEE
		}
	}

	public void Remember_Ataacked(EntityBase attacker, int damage = 0)
	{
        AIMemory m = GetAIMemory();
        if (m != null)
        {
            m.Remember_Attacked(attacker, damage);
        }

        if (attacker != null)
        {
            attacker.Remember_Attack();
        }
	}

	// isEngage is Real-Time
	public bool IsEngage()
	{
        if (m_AIMemory == null) return false;

        return (m_AIMemory.lastEngageTime + 7 >= Time.time
                    || m_AIMemory.GetCurTarget(0) != null);
	}
	public void Remember_Attack()
	{
        AIMemory m = GetAIMemory();
        if (m != null)
        {
            m.lastEngageTime = Time.time;
        }
	}

	/// <summary>
	/// XZ distance minus the target's fat radius, or its collider radius when that is zero: 5 apart
	/// with radius 0.5 gives 4.5. A null target gives 999999, which fails any range check.
	/// </summary>
	public float GetShootingDisToTarget(EntityBase target)
    {
        if (target == null) return 999999;

        float tr = target.fatradius == 0 ? target.radius : target.fatradius;
		return UtilsExtends.DistanceOnXZ(position, target.position) 
                         - tr;
	}
	
    // ---------------------autoAI相关-------------------


	public void MoveTo(Vector3 targetPos)
	{
		m_ModMove.MoveTo(targetPos);
	}
	
	public void MoveStop(bool bToIdle=true)
	{
		m_ModMove.MoveStop();
	}
	
	public void DirTo(Vector3 vDirection, bool doSync = true)
	{
		m_ModMove.DirTo(vDirection);
	}
	
	/// <summary>
	/// Only a nav arrival with a chosen NPC opens its dialogue. The NPC is cleared afterward so it
	/// opens once.
	/// </summary>
	public void HandleMoveEnd(bool isNav=false)
	{
        if (isNav)
        {
            if (m_targetNpc == null)
            {
                return;
            }
			
            NpcManager.Instance.StartNpcTalk();
            NpcVo npcVo = m_targetNpc.GetNPCVo();
            NpcManager.Instance.ShowNpcDialogue(m_targetNpc, npcVo.dialogIcon, npcVo.dialogHeight);
			
		    if (DataEntry.taskModel.CurrentTrackingTask == -1)
            {
                NpcManager.Instance.TouchEntityNpcModule();
            }
            else
            {
                NpcManager.Instance.TouchEntityNpcModule();
            }
            m_targetNpc = null;
		}
	}
	
	public void HandleMoveTrap()
	{
		// Under full auto fight, stepping on a trap makes the AI pick a new skill and target.
		if(AutoFight==RoleConst.AUTO_FIGHT_STATE.AUTO_FULL)
		{
		AIMemory memory=GetAIMemory();
		if(null!=memory)
			memory.ThinkAboutSkillAndTarget(null, true);
		}
		
	}


	public void SyncMoveStop(Vector3 pos, int begintime)
	{
		m_ModMove.SyncMoveStop(pos, begintime);
	}

	public void SyncMoveTo(Vector3 fromPos, Vector3 toPos, int begintime)
	{
		m_ModMove.SyncMoveTo(fromPos, toPos, begintime);
	}
	
	public bool IsMoving()
	{
		return m_ModMove.IsMoving();
	}
	

	public void ActionBegin(int eventId, bool restart=true)
	{
        if (m_ModAction == null) return;
		m_ModAction.ActionBegin(eventId, restart);
	}
	
	public void ActionBegin(int fromEventId, int toEventId, bool restart=true)
	{
        if (m_ModAction == null) return;
		m_ModAction.ActionBegin(fromEventId, toEventId, restart);
	}

	public void ActionEnd(int eventId)
	{
        if (m_ModAction == null) return;
		m_ModAction.ActionEnd(eventId);
	}
	
	public void ActionContinue(int eventId)
	{
        if (m_ModAction == null) return;
		m_ModAction.ActionContinue(eventId);
	}
	
	protected Vector3 m_footStepFaceDir;
	protected Vector3 m_footStepMoveDir;
	protected Vector3 m_footStepCross;
    /// <summary>
    /// Sends the sine and cosine of the angle between facing and move direction on the XZ plane,
    /// with the sine's sign taken from the cross product. Facing +Z and moving +X gives sin 1, cos
    /// 0; a zero move direction sends (0, 0).
    /// </summary>
    public void SetFootDir(Vector3 moveDir)
    {
        if (m_ModAction == null)  return;
        if (moveDir == Vector3.zero)
        {
            m_ModAction.SetFootDir(0, 0);
        }
        else
        {
            m_footStepFaceDir = this.transform.forward;
            m_footStepMoveDir = moveDir;

            m_footStepFaceDir.y = 0;
            m_footStepMoveDir.y = 0;

            float dot = Vector3.Dot(m_footStepFaceDir, m_footStepMoveDir);
            float multi = (m_footStepFaceDir.magnitude * m_footStepMoveDir.magnitude);
            // The cosine is capped at 1 so float error cannot make the square root negative.
            float cos = Mathf.Min(dot / multi, 1f);
            float sin = Mathf.Sqrt(1f - cos * cos);

            m_footStepCross = Vector3.Cross(m_footStepFaceDir, m_footStepMoveDir);

            if (m_footStepCross.y > 0)
            {
                m_ModAction.SetFootDir(sin, cos);
            }
            else
            {
                m_ModAction.SetFootDir(-sin, cos);
            }
        }
    }

    public Renderer reander
    {
        get { return m_kRenderer; }
    }

    /// <summary>
    /// Picks the facing source in order: player aim, no turning while a boss moves, AI aim, then
    /// ModMove's direction when there is no target or 333 server ticks have passed since the last
    /// skill. A zero direction hands rotation back to the nav agent; otherwise script takes it and
    /// lerps toward the direction.
    /// </summary>
    protected virtual void RotationUpdate(float dt)
    {
        if (!CanCtrlRotation())
        {
            return;
        }
       
        Vector3 newDir = Vector3.zero;

        if (m_player_aim_dir != Vector3.zero)
        {
            newDir = m_player_aim_dir;
        }
        else if (entityType == (int)ROLE_TYPE.BOSS_TYPE && IsMoving())
        {
            newDir = Vector3.zero;  //boss移动中禁止转身
        }
        else if (IsAIAiming())
        {
            newDir = m_autoAimDirection;
        } 
        else
        {
            AIMemory memory = GetAIMemory();
            if (memory == null || memory.GetCurTarget(0) == null || TimeManager.Instance.ServerTick >= GetLastSkillTick() + 333)
            {
                newDir = m_ModMove.GetDirectorDir();
            }
        }

        newDir.y = 0;
        if (newDir == Vector3.zero)
        {
            if (navMeshAgent != null && navMeshAgent.updateRotation == false)
            {
                navMeshAgent.updateRotation = true;
            }
        }
        else
        {
            if (navMeshAgent != null && navMeshAgent.updateRotation)
            {
                navMeshAgent.updateRotation = false;
            }
			
			Quaternion newQuat = Quaternion.LookRotation(newDir);

			newQuat = Quaternion.Lerp(transform.rotation, newQuat, dt * m_rotation_spd * 2.5f);
			// Bosses play constant action 1 while turning and end it once facing settles.
			if (newQuat == transform.rotation)
			{
				if(this.entityType == (int)ROLE_TYPE.BOSS_TYPE)
				{
					ActionEnd_Const(1);
				}
			}
			else
			{
				if(this.entityType == (int)ROLE_TYPE.BOSS_TYPE)
				{
					ActionBegin_Const(1,false);
				}
				
				transform.rotation = newQuat;
			}
        }
    }

    

    public void SetLastSkillTick(int tick)
    {
        m_lastSkillTick = tick;
    }
    public int GetLastSkillTick()
    {
        return m_lastSkillTick;
    }

    public bool IsAIAiming()
    {
        return Time.time - GetLastAutoAimTime() <= 1.25f;
    }

    

    public Vector3 GetDirectorDir()
    {
        return m_ModMove.GetDirectorDir();
    }

    public void SetMoveEventMode(int mode)
    {
        m_ModMove.SetMoveEventMode(mode);
    }
    public void ActionBegin_Const(int eventId, bool restart = true)
    {
        if (m_ModAction == null) return;
        m_ModAction.ActionBegin_Const(eventId, restart);
    }

    public void ActionEnd_Const(int eventId)
    {
        if (m_ModAction == null) return;
        m_ModAction.ActionEnd_Const(eventId);
    }

    /// <summary>
    /// situation : 0-unknown 1-city 2-safe 4-battle
    /// </summary>
    /// <returns></returns>
    public int GetSituation()
    {
        SceneBase scene = SceneController.Instance.CurrentScene;
        if (scene == null)
        {
            return 0;
        }
        else if (scene.SceneType == (int)SceneType.CITY)
        {
            return 1;
        }
        else if (IsEngage())
        {
            return 4;
        }
        return 2;
    }

	/// <summary>
	/// Key (angle, distance) maps to a table of gid to slot index, assigned in order of first
	/// request. RemoveFormatPos drops a gid from every table without renumbering the others.
	/// </summary>
	protected Dictionary<KeyValuePair<float, float>, Dictionary<int, int>> m_fomatPosBook;
	
    public void SetActionSpeed(float speed, float t)
    {
        if (m_ModAction == null) return;
        m_ModAction.SetActionSpeed(speed, t);
    }
    public void SetExtraSpeed(float spd)
    {
        m_ModMove.SetExtraSpeed(spd);
    }

	/// <summary>
	/// Spreads slots evenly across angle, centred on this entity's forward or on world +Z; a
	/// negative angle mirrors the spread behind. With angle 90 and three members the offsets are
	/// -45, 0 and +45. A lone member sits at -45, and slots shift whenever another member joins.
	/// </summary>
	public Vector3 GetFormatPos(EntityBase target, float angle, float dis, bool bBaseOnForward = true)
    {
        int gid = target.gid;

        int direction = 1;
        if (angle < 0)
        {
            direction = 2;
            angle = -angle;
        }

        KeyValuePair<float, float> key = new KeyValuePair<float, float>(angle, dis);

        Dictionary<int, int> layer;
        if (!m_fomatPosBook.TryGetValue(key, out layer))
        {
            layer = new Dictionary<int, int>();
            m_fomatPosBook[key] = layer;
        }

        int index = 0;
        if (!layer.TryGetValue(gid, out index))
        {
            index = layer.Count;
            layer[gid] = index;
        }

        float itervalAngle = angle;
        if (layer.Count > 1)
        {
            itervalAngle = angle / (layer.Count - 1);
        }
        else
        {
            itervalAngle = 0f;
        }
        
		Quaternion rotate = Quaternion.Euler(0, -0.5f * angle + index * itervalAngle, 0);
		Vector3 v3rotated = forward;
        if (!bBaseOnForward)
        {
            v3rotated = Vector3.forward;
        }
		
		if (direction != 1)
		{
			v3rotated = -1.0f * v3rotated;
		}
		
		return rotate * v3rotated.normalized * dis + position;
    }

    public void RemoveFormatPos(int gid)
    {
        foreach (Dictionary<int, int> layer in m_fomatPosBook.Values)
        {
            layer.Remove(gid);
        }
    }

    public virtual void ShowBuffStatusEffect(string buffId = null)
    {

    }

    public virtual void HideBuffStatusEffect(string buffid = null, bool hideFoot = true)
    {

    }
}  
