using UnityEngine;

public class Knockback
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public Knockback()
    {
    }

    /// <summary>
    /// On end callback.
    /// </summary>
    public delegate void ON_END(Knockback kKB, object kArg);

    /// <summary>
    /// Reset.
    /// </summary>
    public void Reset()
    {
        m_fAccel = 0f;
        m_kLinkBU = null;
        m_fMoveTime = 0f;

        m_kPre = null;
        m_kNext = null;
    }

    /// <summary>
    /// Gets the initial speed.
    /// </summary>
    /// <value>The speed.</value>
    public float speed
    {
        get { return m_fSpeed; }
    }

    /// <summary>
    /// Gets or sets the accel.
    /// </summary>
    /// <value>The accel.</value>
    public float accel
    {
        get { return m_fAccel; }
        set { m_fAccel = value; }
    }

    /// <summary>
    /// Gets the move dir.
    /// </summary>
    /// <value>The move dir.</value>
    public Vector3 moveDir
    {
        get { return m_vec3MoveDir; }
    }

    /// <summary>
    /// Gets or sets the link battle unit.
    /// </summary>
    /// <value>The link battle unit.</value>
    public EntityBase linkUnit
    {
        get { return m_kLinkBU; }
        set { m_kLinkBU = value; }
    }

    /// <summary>
    /// Gets or sets the target position.
    /// </summary>
    /// <value>The target position.</value>
    public Vector3 targetPos
    {
        get { return m_vec3TargetPos; }
        set { m_vec3TargetPos = value; }
    }

    /// <summary>
    /// Gets or sets the move time.
    /// </summary>
    /// <value>The move time.</value>
    public float moveTime
    {
        get { return m_fMoveTime; }
        set { m_fMoveTime = value; }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
        if (m_fMoveTime <= 0)
        {
            Logger.LogError("Invalid move time: " + m_fMoveTime);
            return;
        }

        // X0.init speed X1.accel speed X2.distance  X3. move time
        // X2 = X0 * X3 + 0.5 * X1 * X3 * X3 => X0 = (X2 - 0.5 * X1 * X3 * X3) / X3

        m_vec3MoveDir = m_vec3TargetPos - m_kLinkBU.position;
        float fDis = m_vec3MoveDir.magnitude;
        m_vec3MoveDir.Normalize();

        m_fSpeed = (fDis - 0.5f * m_fAccel * m_fMoveTime * m_fMoveTime) / m_fMoveTime;

        KnockbackManager.ms_kSig.Active(this);
    }

    /// <summary>
    /// End the clear.
    /// </summary>
    private void EndClear()
    {
        m_kLinkBU = null;
    }

    /// <summary>
    /// On update.
    /// </summary>
    /// <param name="fIntervalTime">F interval time.</param>
    public void OnUpdate(float fIntervalTime)
    {
        if (m_kLinkBU == null)
        {
            Logger.Log("Link unit has released, ignore knockback!");
            if (m_fnEnd != null)
            {
                m_fnEnd(this, m_kArg);
                m_fnEnd = null;
                m_kArg = null;
            }

            EndClear();
            KnockbackManager.ms_kSig.Deactive(this);
            return;
        }

        // 判定終點
        // X2 = X0 * T3 + 0.5 * X1 * T3 * T3 消掉一次根即得
        // X2 * X2 = (X0 * T3 + 0.5 * X1 * T3 * T3) ^ 2
        float fTargetSqrDis = (m_vec3TargetPos - m_kLinkBU.position).sqrMagnitude;

        // X2 = X0 * X3 + 0.5 * X1 * X3 * X3
        float fMoveDis = m_fSpeed * fIntervalTime + 0.5f * m_fAccel * fIntervalTime * fIntervalTime;

        // X2 * X2 = (X0 * T3 + 0.5 * X1 * T3 * T3) ^ 2
        float fSqrMoveDis = fMoveDis * fMoveDis;
        if (fSqrMoveDis >= fTargetSqrDis)
        {
            m_kLinkBU.position = m_vec3TargetPos;
            if (m_fnEnd != null)
            {
                m_fnEnd(this, m_kArg);
                m_fnEnd = null;
                m_kArg = null;
            }

            EndClear();
            KnockbackManager.ms_kSig.Deactive(this);
            return;
        }

        m_kLinkBU.position = m_kLinkBU.position + m_vec3MoveDir * fMoveDis;
        m_fSpeed += m_fAccel * fIntervalTime;
    }

    // other parm
    protected float m_fSpeed;

    // knockback control parm
    protected float m_fAccel;
    protected Vector3 m_vec3MoveDir;
    protected EntityBase m_kLinkBU;

    // for using
    protected Vector3 m_vec3TargetPos;
    protected float m_fMoveTime; // 能容忍的 knockback 時間

    // End call back
    protected ON_END m_fnEnd;
    protected System.Object m_kArg;

    // use list
    public Knockback m_kPre;
    public Knockback m_kNext;
}
