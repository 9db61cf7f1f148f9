/*
 * MonoBehaviour that relays Unity trigger, collision and character-controller hit messages to the
 * IzCollider given to SetHitResponder; until one is set, every message is dropped.
 */
using UnityEngine;


public class IzOnCollideListener : MonoBehaviour {

	protected IzCollider m_kHR = null;

    public void SetHitResponder(IzCollider kHR)
    {
        m_kHR = kHR;
    }

    /// <summary>
    /// Unity calls these message methods by name, so renaming them stops the forwarding.
    /// </summary>
    public void OnTriggerEnter(Collider kOther)
    {
        if(m_kHR != null)
        {
            m_kHR.OnTriggerEnter(kOther);
        }
    }

    public void OnTriggerStay(Collider kOther)
    {
        if (m_kHR != null)
        {
            m_kHR.OnTriggerStay(kOther);
        }
    }

    public void OnTriggerExit(Collider kOther)
    {
        if (m_kHR != null)
        {
            m_kHR.OnTriggerExit(kOther);
        }
    }

    public void OnCollisionEnter(Collision kCol)
    {
        if (m_kHR != null)
        {
            m_kHR.OnCollisionEnter(kCol);
        }
    }

    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (m_kHR != null)
        {
            m_kHR.OnControllerColliderHit(hit);
        }
    }

    void OnDestory()
    {
        m_kHR = null;
    }
}
