/*
 * Pools IzImpact objects and runs the active ones each fixed step. GetImpact hands out a reset
 * instance from the cache or a new one. IzImpact.AddForce links it into an intrusive doubly linked
 * active list through Active, and its EndClear queues it through Deactive. FixedUpdate first
 * unlinks queued impacts and returns them to the cache, then calls OnFixedUpdate on each linked
 * impact.
 */
using System.Collections.Generic;
using UnityEngine;

public class IzImpactManager
{
    //----------------------------------------------
    //  All Impacts
    static public IzImpactManager ms_kSig;

    /// <summary>
    /// Unlinked impacts free for GetImpact to reuse; as a set, one impact is never cached twice.
    /// </summary>
    HashSet<IzImpact> m_listCache;

    /// <summary>
    /// Head of the active list. Each IzImpact's m_kPre and m_kNext are the links, and the head's
    /// m_kPre is null.
    /// </summary>
    IzImpact m_kActiveRoot;

    /// <summary>
    /// Impacts waiting to be unlinked at the start of the next FixedUpdate, so the list is not
    /// changed while FixedUpdate walks it.
    /// </summary>
    HashSet<IzImpact> m_listDeactive;

    /// <summary>
    /// Constructor.
    /// </summary>
    public IzImpactManager()
    {
        // A second construction only logs, its sets stay null, and ms_kSig keeps the first
        // instance.
        if (ms_kSig != null)
            Logger.LogError("This is a singlon: IzImpactCache");
        else
        {
            ms_kSig = this;

            m_listCache = new HashSet<IzImpact>();
            m_listDeactive = new HashSet<IzImpact>();
        }
    }

    /// <summary>
    /// Gets the impact.
    /// </summary>
    /// <returns>The impact.</returns>
    public IzImpact GetImpact()
    {
        IzImpact kImpt;
        if (m_listCache.Count > 0)
        {
            // Takes whichever element the enumerator yields first; any cached impact will do.
            HashSet<IzImpact>.Enumerator iter = m_listCache.GetEnumerator();
            iter.MoveNext();
            kImpt = iter.Current;
            m_listCache.Remove(kImpt);
        }
        else
            kImpt = new IzImpact();

        kImpt.Reset();

        return kImpt;
    }

    /// <summary>
    /// Active the specified kImpt.
    /// </summary>
    /// <param name="kImpt">K impt.</param>
    public void Active(IzImpact kImpt)
    {
        // Already linked if it is the head or something precedes it; relinking the head would
        // point it at itself and loop the walk.
        if (kImpt == m_kActiveRoot || kImpt.m_kPre != null)
            return;

        kImpt.m_kNext = m_kActiveRoot;
        kImpt.m_kPre = null;

        if (m_kActiveRoot != null)
            m_kActiveRoot.m_kPre = kImpt;

        m_kActiveRoot = kImpt;
    }

    /// <summary>
    /// Deactive the specified kImpt.
    /// </summary>
    /// <param name="kImpt">K impt.</param>
    public void Deactive(IzImpact kImpt)
    {
        m_listDeactive.Add(kImpt);
    }

    /// <summary>
    /// Reclaims the impact impl.
    /// </summary>
    /// <param name="kImpt">K impt.</param>
    private void ReclaimImpactImpl(IzImpact kImpt)
    {
        if (kImpt.m_kPre != null)
            kImpt.m_kPre.m_kNext = kImpt.m_kNext;

        if (kImpt.m_kNext != null)
            kImpt.m_kNext.m_kPre = kImpt.m_kPre;

        // Removing the head makes the next impact the head, or null when it was the only one.
        if (kImpt == m_kActiveRoot)
            m_kActiveRoot = kImpt.m_kNext;

        kImpt.m_kPre = null;
        kImpt.m_kNext = null;

        m_listCache.Add(kImpt);
    }

    /// <summary>
    /// Fixeds the update.
    /// </summary>
    /// <param name="fIntervalTime">F interval time.</param>
    public void FixedUpdate(float fIntervalTime)
    {
        HashSet<IzImpact>.Enumerator kIter = m_listDeactive.GetEnumerator();
        while (kIter.MoveNext())
        {
            ReclaimImpactImpl(kIter.Current);
        }
        m_listDeactive.Clear();

        // An impact that ends during this walk only queues itself, so its m_kNext stays valid and
        // the loop goes on.
        for (IzImpact kImpt = m_kActiveRoot; kImpt != null; kImpt = kImpt.m_kNext)
        {
            kImpt.OnFixedUpdate(fIntervalTime);
        }
    }
}
