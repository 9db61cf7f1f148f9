/*
 * Base responder that stores an attacker object, its collider and a hit-judging callback for
 * derived classes. Clear drops all three. The Unity message handlers do nothing here, and all but
 * OnControllerColliderHit are virtual for subclasses to override.
 */
using UnityEngine;

public class IzCollideResponder : IzCollider
{
    public delegate bool HIT_JUDGE(GameObject kGO1, GameObject kGO2);

    protected HIT_JUDGE m_fnHitJudge;
    protected GameObject m_kAttackerGO;
    protected Collider m_kAttackerCollider;

    /// <summary>
    /// A judge that accepts every pair, for use when any contact should count.
    /// </summary>
    public static bool DefaultHitJudge(GameObject kGO1, GameObject kGO2)
    {
        return true;
    }

    public void SetAttackerGameObject(GameObject kGO)
    {
        m_kAttackerGO = kGO;
        // The collider is looked up only here, so one added to the attacker later is not seen
        // until this is called again.
        m_kAttackerCollider = m_kAttackerGO.GetComponent<Collider>();
    }

    public void SetHitJudger(HIT_JUDGE fnHitJudger)
    {
        m_fnHitJudge = fnHitJudger;
    }

    protected virtual void Clear()
    {
        m_fnHitJudge = null;
        m_kAttackerCollider = null;
        m_kAttackerGO = null;
    }

    public virtual void OnTriggerEnter(Collider kOther)
    {
    }

    public virtual void OnTriggerExit(Collider kOther)
    {
    }

    public virtual void OnTriggerStay(Collider kOther)
    {
    }

    public virtual void OnCollisionEnter(Collision kCol)
    {
    }

    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
    }

};
