/*
 * Pools Knockback objects and advances the active ones each frame. GetKnockback returns a reset
 * instance, cached or new. Knockback.Start links it at the head of an intrusive doubly linked list
 * via Active, and Knockback.OnUpdate queues itself with Deactive once it reaches its target or
 * loses its unit. Update unlinks and caches the queued ones before calling OnUpdate on each linked
 * knockback.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnockbackManager
{
    //----------------------------------------------
    //  All Knockback
    static public KnockbackManager ms_kSig;

    /// <summary>
    /// Unlinked knockbacks ready for reuse; the set ignores a second add of the same object.
    /// </summary>
    HashSet<Knockback> m_listCache;

    Knockback m_kActiveRoot;

    /// <summary>
    /// Knockbacks to unlink at the start of the next Update; as a set it holds each one once even
    /// if Deactive repeats.
    /// </summary>
    HashSet<Knockback> m_listDeactive;

    /// <summary>
    /// Constructor.
    /// </summary>
    public KnockbackManager()
    {
        // A second construction only logs, and ms_kSig stays the first instance.
        if (ms_kSig != null)
        {
            Logger.LogError("This is a singlon: KnockbackManager");
        }
        else
        {
            ms_kSig = this;

            m_listCache = new HashSet<Knockback>();
            m_listDeactive = new HashSet<Knockback>();
        }
    }

    /// <summary>
    /// Gets the knockback.
    /// </summary>
    /// <returns>The knockback.</returns>
    public Knockback GetKnockback()
    {
        Knockback kKB;
        if (m_listCache.Count > 0)
        {
            HashSet<Knockback>.Enumerator iter = m_listCache.GetEnumerator();
            iter.MoveNext();
            kKB = iter.Current;
            m_listCache.Remove(kKB);
        }
        else
            kKB = new Knockback();

        // Reset clears the links, acceleration, move time and unit, so a reused knockback starts
        // unlinked.
        kKB.Reset();

        return kKB;
    }

    /// <summary>
    /// Active the specified kKB.
    /// </summary>
    /// <param name="kKB">K kb.</param>
    public void Active(Knockback kKB)
    {
        // Pushes onto the head: the new node points to the old head, which then points back to it.
        kKB.m_kNext = m_kActiveRoot;
        kKB.m_kPre = null;

        if (m_kActiveRoot != null)
            m_kActiveRoot.m_kPre = kKB;

        m_kActiveRoot = kKB;
    }

    /// <summary>
    /// Deactive the specified kKB.
    /// </summary>
    /// <param name="kKB">K kb.</param>
    public void Deactive(Knockback kKB)
    {
        m_listDeactive.Add(kKB);
    }

    /// <summary>
    /// Reclaims the knockback impl.
    /// </summary>
    /// <param name="kKB">K kb.</param>
    private void ReclaimKnockbackImpl(Knockback kKB)
    {
        if (kKB.m_kPre != null)
            kKB.m_kPre.m_kNext = kKB.m_kNext;

        if (kKB.m_kNext != null)
            kKB.m_kNext.m_kPre = kKB.m_kPre;

        // If it was the head, the next knockback becomes head, or null leaves the list empty.
        if (kKB == m_kActiveRoot)
            m_kActiveRoot = kKB.m_kNext;

        kKB.m_kPre = null;
        kKB.m_kNext = null;

        m_listCache.Add(kKB);
    }

    /// <summary>
    /// Update the specified fIntervalTime.
    /// </summary>
    /// <param name="fIntervalTime">F interval time.</param>
    public void Update(float fIntervalTime)
    {
        // Unlinking happens here, not in Deactive, so the walk below never loses its next pointer
        // when a knockback ends mid-loop.
        HashSet<Knockback>.Enumerator kIter = m_listDeactive.GetEnumerator();
        while (kIter.MoveNext())
        {
            ReclaimKnockbackImpl(kIter.Current);
        }
        m_listDeactive.Clear();

        // Knockbacks activated during this walk go in at the head, behind the loop, so their first
        // update is next frame.
        for (Knockback kKB = m_kActiveRoot; kKB != null; kKB = kKB.m_kNext)
        {
            kKB.OnUpdate(fIntervalTime);
        }
    }
}
