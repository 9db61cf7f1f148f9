/*
 * Keeps released IzTracer instances in lists keyed by tracer id so they can be reused without
 * loading their model again. IzTracer.Release(true) calls ReclaimTracer, GetTracer pops a cached
 * tracer for the id or makes a new one, and ReleaseAllTracer destroys everything cached.
 * Requesters receive the tracer only through the finish callback passed to GetTracer.
 */
using UnityEngine;
using System.Collections.Generic;

public class IzTracerCache
{
    public static IzTracerCache ms_kSig = null;
    /// <summary>
    /// Per-id lists act as queues: reclaim appends and GetTracer removes from the front.
    /// </summary>
    protected Dictionary<uint, List<IzTracer>> m_mapCache = null;

    public IzTracerCache()
    {
        if (ms_kSig != null)
        {
            Debug.LogError("This is a singlon: IzTracerCache");
        }
        else
        {
            ms_kSig = this;

            m_mapCache = new Dictionary<uint, List<IzTracer>>();
        }
    }

    /// <summary>
    /// A reused tracer already holds its object, so LoadRes calls back at once with true unless it
    /// is still loading; a new tracer calls back when IzModelCache finishes.
    /// </summary>
    public void GetTracer(uint uiTracerID, IzTracer.ON_RES_LOAD_FINISH fnResLoadFinish)
    {
        IzTracer kTracer = null;

        if (m_mapCache.ContainsKey(uiTracerID))
        {
            List<IzTracer> listTracer = m_mapCache[uiTracerID];
            if (0 < listTracer.Count)
            {
                kTracer = listTracer[0];
                listTracer.RemoveAt(0);

                kTracer.LoadRes(uiTracerID, fnResLoadFinish);
                return;
            }
        }

        // Reached on a missing key or an empty list; the new tracer joins the cache only when its
        // user releases it with caching.
        kTracer = new IzTracer();
        kTracer.LoadRes(uiTracerID, fnResLoadFinish);
    }

    /// <summary>
    /// The list for an id is created on first reclaim and reused after that; the same tracer
    /// reclaimed twice is added twice.
    /// </summary>
    public void ReclaimTracer(IzTracer kTracer)
    {
        List<IzTracer> listTracer = null;

        if (m_mapCache.ContainsKey(kTracer.id))
        {
            listTracer = m_mapCache[kTracer.id];
        }
        else
        {
            listTracer = new List<IzTracer>();
            m_mapCache[kTracer.id] = listTracer;
        }

        listTracer.Add(kTracer);
    }

    /// <summary>
    /// Release(false) destroys without calling ReclaimTracer, so the dictionary is not changed
    /// while it is enumerated; Clear then drops the emptied lists.
    /// </summary>
    public void ReleaseAllTracer()
    {
        var kEnum = m_mapCache.GetEnumerator();
        while (kEnum.MoveNext())
        {
            List<IzTracer> listTracer = kEnum.Current.Value;
            for (int i = 0; i < listTracer.Count; i++)
            {
                listTracer[i].Release(false);
            }
        }

        m_mapCache.Clear();
    }
}
