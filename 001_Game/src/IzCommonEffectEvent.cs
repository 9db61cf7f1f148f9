/*
 * Receives animation hit and end events with the animation name and passes them on to the linked
 * effect; it does nothing when no effect is set.
 */
using UnityEngine;

public class IzCommonEffectEvent : MonoBehaviour {

    public IzCommonEffect m_kEffect;
	// Use this for initialization
	void Start () {
	
	}

    public void OnHit(string strAniName)
    {
        if (m_kEffect != null)
        {
            m_kEffect.OnHit(strAniName);
        }
    }

    public void OnEnd(string strAniName)
    {
        if (m_kEffect != null)
        {
            m_kEffect.OnEnd(strAniName);
        }
    }
}
