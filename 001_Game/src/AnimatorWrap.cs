/*
 * A thin front for an Animator: SetInteger keeps the parameter ids it has hashed, so a name is
 * hashed once. Update is the hand-driven step of an animator that does not tick itself
 * (IzTracer); the engine stand-in evaluates no animation, so there is no pose to advance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatorWrap
{
    private Animator m_kAnimator;
    private Dictionary<string, int> m_dicParamId = new Dictionary<string, int>();

    public AnimatorWrap(Animator kAnimator)
    {
        m_kAnimator = kAnimator;
    }

    public Animator animator
    {
        get { return m_kAnimator; }
    }

    public void SetInteger(string strName, int iValue)
    {
        if (m_kAnimator == null)
            return;

        int iId;
        if (!m_dicParamId.TryGetValue(strName, out iId))
        {
            iId = Animator.StringToHash(strName);
            m_dicParamId[strName] = iId;
        }

        m_kAnimator.SetInteger(iId, iValue);
    }

    public void Update(float fIntervalTime)
    {
    }
}
