/*
 * Holds the per-object physics state that IzCustomImpactManager pools and integrates each fixed
 * step: velocity, force, gravity, friction, a wall loss rate and a ground flag. The pool methods
 * set defaults and wipe motion, ApplyImpluse turns an impulse into velocity, and the Mass setter
 * derives gravity from the manager's G.
 */
using UnityEngine;
using System;

[System.Serializable]
internal class IzObjectPhysicsAttribs : IzPoolElement
{
    #region Interface of Poolable objects :IzPoolElement in IzPoolEvents

    /// <summary>
    /// Mass goes through its setter, so gravity is derived here: mass 1 with G at 18.72 gives
    /// GravityMagnitude 18.72 and Gravity (0, -18.72, 0).
    /// </summary>
    public void InitData(object param = null)
    {
        Force = Vector3.zero;
        Velocity = Vector3.zero;

        Mass = 1;
        Friction = 2.5f;

        // HitWall scales the reflected velocity by 1 - 0.85, keeping 15% of its speed.
        m_fMomentumLostRate = 0.85f;
    }

    public void InitForUse(object param = null)
    {
    }

    /// <summary>
    /// Only motion and finish callbacks are dropped; mass, friction, loss rate, gravity and both
    /// flags keep their values.
    /// </summary>
    public void Clear()
    {
        Force = Vector3.zero;
        Velocity = Vector3.zero;

        impactFinish = null;
    }

    public void Recycle()
    {
    }

    public void Destroy()
    {
    }

    #endregion

    /// <summary>
    /// While false, IzCustomImpactManager.ApplyImpulse ignores further impulses on an object
    /// already being tracked.
    /// </summary>
    private bool m_bMultiImpactFlag = false;

    private float m_fMass;
    private float m_fFriction;

    private float m_fGravityMagnitude;
    private float m_fMomentumLostRate;

    private bool m_bIsGround;


    private Vector3 m_vec3Velocity;
    private Vector3 m_vec3Force;
    private Vector3 m_vec3Gravity;

    private OnFinish impactFinish;

    public void ApplyImpluse(Vector3 impluse)
    {
        // Example: impulse (4, 6, 0) on mass 2 adds (2, 3, 0) to velocity.
        Vector3 accelerate = impluse / m_fMass;
        m_vec3Velocity += accelerate;

        // Ground when vertical velocity is at most epsilon, so an upward launch stays airborne
        // until SetIsGround changes it.
        if (m_vec3Velocity.y - 0 <= Single.Epsilon)
            m_bIsGround = true;
        else
            m_bIsGround = false;
    }

    #region Property
    public float Mass
    {
        get { return m_fMass; }
        set
        {
            m_fMass = value;
            // Uses G as it is when Mass is set; a later change to G does not reach existing
            // attributes. GetInstance here may create the manager.
            m_fGravityMagnitude = value * IzCustomImpactManager.GetInstance().G;
            m_vec3Gravity = Vector3.down * m_fGravityMagnitude;
        }
    }

    public float Friction
    {
        get { return m_fFriction; }
        set { m_fFriction = value; }
    }

    public float GravityMagnitude
    {
        get { return m_fGravityMagnitude; }
    }

    public float MomentumLostRate
    {
        get { return m_fMomentumLostRate; }
    }

    public Vector3 Gravity
    {
        get { return m_vec3Gravity; }
    }

    public bool IsGround
    {
        get { return m_bIsGround; }
        set { m_bIsGround = value; }
    }

    public bool MultiImpackFlag
    {
        get { return m_bMultiImpactFlag; }
        set { m_bMultiImpactFlag = value; }
    }
    #endregion

    public delegate void OnFinish();

    public Vector3 Velocity
    {
        get { return m_vec3Velocity; }
        set { m_vec3Velocity = value; }
    }

    public Vector3 Force
    {
        get { return m_vec3Force; }
        set { m_vec3Force = value; }
    }

    public void AddImpackFinishCallback(OnFinish callbackFunc)
    {
        // Callbacks accumulate as a multicast delegate and CallImpackCallback invokes all of them.
        impactFinish += callbackFunc;
    }

    public void CallImpackCallback()
    {
        if (impactFinish != null)
            impactFinish();
    }
}
