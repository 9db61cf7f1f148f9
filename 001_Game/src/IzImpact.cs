using UnityEngine;

/// <summary>
/// Impact. IzImpact use AddForce make target fly.
/// </summary>
public class IzImpact
{
    // 設定停止速度極限值
    // Stop speed limit
    private const float MIN_CHECK_SPEED = 0.000100f;

    /// <summary>
    /// Constructor.
    /// </summary>
    public IzImpact()
    {
    }

    /// <summary>
    /// On end callback.
    /// </summary>
    public delegate void ON_END(IzImpact kImpt, object kArg);

    /// <summary>
    /// On stop callback.
    /// </summary>
    public delegate void ON_STOP(IzImpact kImpt, object kArg);

    /// <summary>
    /// Reset.
    /// </summary>
    public void Reset()
    {
        // 強制 End 時間
        // 如果需要強制 End 時間, 要用 设置 endTime 且需 AddForce 或 AddForceAtPosition 後
        // 時間才會開始跑
        m_fEndTime = -1f;
        m_fEndTick = -1f;
        
        // 是否使用判定停止的狀態
        m_bCheckStopUseSpeed = true;

        // 沒有受力之後多久之後 End
        m_fStopToEndTime = 2f;
        m_fStopToEndTick = -1f;

		// 預設停止動畫
		// 始用此類之後就不可\不可主動更改角色動畫
		m_bStopAni = false;

        // 用來記錄物體是不是已經開始減速
        // only for speed stop
        m_bDecelerate = false;

        m_fnStop = null;
        m_kStopArg = null;
    }

    /// <summary>
    /// Gets or sets the end time.
    /// </summary>
    /// <value>The end time.</value>
    public float endTime
    {
        get { return m_fEndTime; }
        set { m_fEndTime = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="IzImpact"/> 是否使用判定停止的狀態.
    /// </summary>
    /// <value><c>true</c> if performance stop; otherwise, <c>false</c>.</value>
    public bool checkStopUseSpeed
    {
        get { return m_bCheckStopUseSpeed; }
        set { m_bCheckStopUseSpeed = value; }
    }

    /// <summary>
    /// Gets or sets the stop to end time.
    /// </summary>
    /// <value>The stop to end time.</value>
    public float stopToEndTime
    {
        get { return m_fStopToEndTime; }
        set { m_fStopToEndTime = value; }
    }

    /// <summary>
    /// Sets the end callback.
    /// </summary>
    /// <param name="fnEnd">Fn end.用來戳退回座標控制權.</param>
    /// <param name="kArg">K arg.</param>
    public void SetEndCallback(IzImpact.ON_END fnEnd, object kArg = null)
    {
        m_fnEnd = fnEnd;
        m_kEndArg = kArg;
    }

    /// <summary>
    /// Sets the end callback.
    /// </summary>
    /// <param name="fnEnd">Fn end.用來當速度為檢測為0  (不使用此function fnStop 無意義).</param>
    /// <param name="kArg">K arg.</param>
    public void SetStopCallback(IzImpact.ON_STOP fnStop, object kArg = null)
    {
        m_fnStop = fnStop;
        m_kStopArg = kArg;
    }

    /// <summary>
    /// Sets the reference G.
    /// </summary>
    /// <returns><c>true</c>, if reference G was set, <c>false</c> otherwise.</returns>
    /// <param name="kGO">K GO.</param>
    public bool SetRefGO(GameObject kGO, bool bStopAni = true, RigidbodyConstraints eRigCons = RigidbodyConstraints.FreezeRotation)
    {
        if (m_kRefGO != null)
        {
            Logger.LogWarn("The ref GO has set, ignore: " + kGO.name);
            return false;
        }

        if (kGO.GetComponent<Collider>() == null)
        {
            Logger.LogWarn("There is no collider on: " + kGO.name + " ignore impact");
            return false;
        }

        m_kNav = kGO.GetComponent<NavMeshAgent>();
        if (m_kNav != null)
            m_bHasNav = m_kNav.enabled;

        m_bOrgisTrigger = kGO.GetComponent<Collider>().isTrigger; // 這裡是打到nav obj之後會有不反彈的問題
        kGO.GetComponent<Collider>().isTrigger = false;

        m_kRefGO = kGO;

        // rig
        if (kGO.GetComponent<Rigidbody>() == null)
        {
#pragma warning disable 414
			m_kRig = kGO.AddComponent<Rigidbody>();
#pragma warning restore 414
            m_bOrgHasRig = false;
        }
        else
        {
            m_kRig = kGO.GetComponent<Rigidbody>();
            m_bOrgHasRig = true;
        }

        m_bOrguseGravity = m_kRig.useGravity;
        m_kRig.useGravity = true;

        m_bOrgisKinematic = m_kRig.isKinematic;
        m_kRig.isKinematic = false;

        m_Orgconstraints = m_kRig.constraints;
        m_kRig.constraints = eRigCons;

        m_eOrgCollisionDetectionMode = m_kRig.collisionDetectionMode;
        m_kRig.collisionDetectionMode = CollisionDetectionMode.Discrete;

        // stop ani
        m_bStopAni = bStopAni;
        if (bStopAni)
        {
            if (kGO.GetComponent<Animation>() != null)
                kGO.GetComponent<Animation>().Stop();

            Animator kAnmt = kGO.GetComponent<Animator>();
            if (kAnmt != null)
            {
                m_bOrgAnmtEnable = kAnmt.enabled;
                kAnmt.enabled = false;
            }
        }

        return true;
    }

    /// <summary>
    /// Adds the force.
    /// </summary>
    /// <param name="vec3Force">Vec3 force.</param>
    /// <param name="eMode">E mode.</param>
    public void AddForce(Vector3 vec3Force, ForceMode eMode = ForceMode.Impulse)
    {
        if (m_kRig != null)
        {
            m_kRig.AddForce(vec3Force, eMode);
            m_fLastSqrSpeed = m_kRig.velocity.sqrMagnitude;
            if (m_fEndTime > 0)
                m_fEndTick = 0;

            IzImpactManager.ms_kSig.Active(this);
        }
    }

    /// <summary>
    /// Adds the force at position.
    /// </summary>
    /// <param name="vec3Force">Vec3 force.</param>
    /// <param name="vec3Pos">Vec3 position.</param>
    /// <param name="eMode">E mode.</param>
    public void AddForceAtPosition(Vector3 vec3Force, Vector3 vec3Pos, ForceMode eMode = ForceMode.Impulse)
    {
        if (m_kRig != null)
        {
            m_kRig.AddForceAtPosition(vec3Force, vec3Pos, eMode);
            m_fLastSqrSpeed = m_kRig.velocity.sqrMagnitude;
            if (m_fEndTime > 0)
                m_fEndTick = 0;

            IzImpactManager.ms_kSig.Active(this);
        }
    }

    /// <summary>
    /// 不可主動呼叫此
    /// 用來清理相關設定 與 呼叫相處用來清理自己的結果
    /// </summary>
    private void EndClear()
    {
        // rig
        if (m_bOrgHasRig)
        {
            m_kRig.useGravity = m_bOrguseGravity;

            m_kRig.isKinematic = m_bOrgisKinematic;
            m_kRig.constraints = m_Orgconstraints;
            m_kRig.collisionDetectionMode = m_eOrgCollisionDetectionMode;
        }
        else
        {
            m_kRig.Destroy();
        }

        if (m_kNav != null)
            m_kNav.enabled = m_bHasNav;

        m_kRefGO.GetComponent<Collider>().isTrigger = m_bOrgisTrigger;

        // stop ani
        if (m_bStopAni)
        {
            Animator kAnmt = m_kRefGO.GetComponent<Animator>();
            if (kAnmt != null)
                kAnmt.enabled = m_bOrgAnmtEnable;
        }

        m_kRefGO = null;
        m_kRig = null;

        IzImpactManager.ms_kSig.Deactive(this);
    }

    /// <summary>
    /// on fixed update.更新並檢查是否被推動過
    /// </summary>
    /// <param name="fIntervalTime">F interval time.</param>
    public void OnFixedUpdate(float fIntervalTime)
    {
        if (m_kRig == null)
            return;

        // 強制End
        if (m_fEndTime > 0)
        {
            m_fEndTick += fIntervalTime;
            if (m_fEndTick >= m_fEndTime)
            {
                if (m_fnEnd != null)
                {
                    m_fnEnd(this, m_kEndArg);
                    m_fnEnd = null;
                    m_kEndArg = null;
                }

                EndClear();
                return;
            }
        }

        // 依據速度判定地板移動結果
        if (m_bCheckStopUseSpeed)
        {
            if (m_fStopToEndTick < 0)
            {
                float fCurSqr = m_kRig.velocity.sqrMagnitude;

                if (!m_bDecelerate)
                {
                    if (fCurSqr < m_fLastSqrSpeed)
                    {
                        m_bDecelerate = true;
                    }
                    else
                    {
                        m_fLastSqrSpeed = fCurSqr;
                    }
                }

                if (m_bDecelerate)
                {
                    if (fCurSqr <= MIN_CHECK_SPEED)
                    {
                        if (m_fnStop != null)
                        {
                            m_fnStop(this, m_kStopArg);
                            m_fnStop = null;
                            m_kStopArg = null;
                        }

                        if (m_fStopToEndTime >= 0)
                            m_fStopToEndTick = 0;
                    }
                }
            }

            // 已經停止
            if (m_fStopToEndTick >= 0)
            {
                m_fStopToEndTick += fIntervalTime;
                if (m_fStopToEndTick >= m_fStopToEndTime)
                {
                    // 歸還座標控制權
                    if (m_fnEnd != null)
                    {
                        m_fnEnd(this, m_kEndArg);
                        m_fnEnd = null;
                        m_kEndArg = null;
                    }

                    EndClear();
                    return;
                }
            }
        }
    }

    // 此物件(Ref Game Object) Rigidbody 重力推動時間與判定值
    protected float m_fEndTime; // 強制End的時間
    protected float m_fEndTick;
    protected bool m_bCheckStopUseSpeed; // 依據速度判定地板移動結果
    protected float m_fStopToEndTime; // 判定為停止後結束時間
    protected float m_fStopToEndTick;
	protected bool m_bDecelerate; // 是不是已經開始減速
    protected float m_fLastSqrSpeed; // 最後操作的平方速度

    // 正確停止時call back
    protected ON_STOP m_fnStop;
    protected System.Object m_kStopArg;

    // End call back
    protected ON_END m_fnEnd;
    protected System.Object m_kEndArg;

    // Ref 物件 
    protected GameObject m_kRefGO;

    // Rigidbody
    protected Rigidbody m_kRig;

    // Nav
    protected NavMeshAgent m_kNav;

    // 還原設定旗標
    private bool m_bHasNav;
    private bool m_bOrgisTrigger;
    private bool m_bOrgHasRig;
    private bool m_bOrguseGravity;
    private bool m_bOrgisKinematic;
    private RigidbodyConstraints m_Orgconstraints;
    private CollisionDetectionMode m_eOrgCollisionDetectionMode;
    private bool m_bStopAni;
    private bool m_bOrgAnmtEnable;

    // use list
    public IzImpact m_kPre;
    public IzImpact m_kNext;
}
