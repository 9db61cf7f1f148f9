/*
 * Pools IzSprint objects and runs the active ones once per Update. GetSprint hands out a cached
 * instance or a new one, Active pushes it onto the front of a doubly linked list threaded through
 * its m_kPre/m_kNext, and Deactive only queues it. The next Update first unlinks every queued
 * sprint and returns it to the cache, then walks the list calling OnUpdate. Because unlinking
 * waits for Update, a sprint may call Deactive from inside its own OnUpdate without breaking the
 * walk in progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class IzSprintManager
{
    /// <summary>
    /// Set by the first constructor only; a later constructor logs an error and leaves its own sets
    /// unassigned.
    /// </summary>
    public static IzSprintManager ms_kSig = null;
    /// <summary>
    /// Idle sprints ready for reuse; a HashSet, so a sprint reclaimed twice is stored once.
    /// </summary>
    HashSet<IzSprint> m_listCache = null;

    public IzSprintManager()
    {
        if (ms_kSig != null)
        {
            Logger.LogError("This is a singlon: " + "IzSprintCache");
        }
        else
        {
            ms_kSig = this;

            m_listCache = new HashSet<IzSprint>();
            m_listDeactive = new HashSet<IzSprint>();
        }
    }

    /// <summary>
    /// Takes an arbitrary cached sprint from the set's enumerator, since a HashSet has no order,
    /// and otherwise allocates a new one.
    /// </summary>
    public IzSprint GetSprint()
    {
        IzSprint kSprint = null;

        if (0 < m_listCache.Count)
        {
            var kEnum = m_listCache.GetEnumerator();
            kEnum.MoveNext();

            kSprint = kEnum.Current;

            m_listCache.Remove(kSprint);
        }
        else
        {
            kSprint = new IzSprint();
        }

        // Release runs on both reused and new sprints before they are returned.
        kSprint.Release();

        return kSprint;
    }

    IzSprint m_kActiveRoot = null;
    /// <summary>
    /// Insertion at the head is O(1); sprints activated later are updated first in the next walk.
    /// </summary>
    public void Active(IzSprint kSprint)
    {
        kSprint.m_kNext = m_kActiveRoot;
        kSprint.m_kPre = null;

        if (null != m_kActiveRoot)
        {
            m_kActiveRoot.m_kPre = kSprint;
        }

        m_kActiveRoot = kSprint;
    }

    HashSet<IzSprint> m_listDeactive;
    /// <summary>
    /// Deferred removal; a duplicate request in the same frame is absorbed by the set.
    /// </summary>
    public void Deactive(IzSprint kSprint)
    {
        m_listDeactive.Add(kSprint);
    }
    /// <summary>
    /// Standard doubly linked unlink: neighbours are joined and the root moves on if this was the
    /// head, then the sprint's own links are cleared before it joins the cache.
    /// </summary>
    void ReclaimSprint(IzSprint kSprint)
    {
        // 回收到链表.
        if (null != kSprint.m_kPre)
        {
            kSprint.m_kPre.m_kNext = kSprint.m_kNext;
        }
        if (null != kSprint.m_kNext)
        {
            kSprint.m_kNext.m_kPre = kSprint.m_kPre;
        }
        if (kSprint == m_kActiveRoot)
        {
            m_kActiveRoot = kSprint.m_kNext;
        }

        kSprint.m_kPre = null;
        kSprint.m_kNext = null;

        m_listCache.Add(kSprint);
    }

    /// <summary>
    /// The frame step: first reclaim queued sprints, then update the remaining active ones.
    /// </summary>
    public void Update(float fIntervalTime)
    {
        var kEnum = m_listDeactive.GetEnumerator();
        while (kEnum.MoveNext())
        {
            ReclaimSprint(kEnum.Current);
        }
        // Clearing after the loop keeps the enumeration valid and empties the queue for the next
        // frame.
        m_listDeactive.Clear();

        // m_kNext is read after OnUpdate returns, so a sprint activated during the walk joins at
        // the head and is not reached this frame.
        for (IzSprint kSprint = m_kActiveRoot; null != kSprint; kSprint = kSprint.m_kNext)
        {
            kSprint.OnUpdate(fIntervalTime);
        }
    }
}
