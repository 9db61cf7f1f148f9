/*
 * Pools items and updates the active ones once per tick. GetItem reuses a cached item or creates
 * one, then resets it. Active links the item at the head of a doubly linked list, while Deactive
 * only queues it. Each OnTick first unlinks queued items into the cache, then walks the list
 * calling OnUpdate, so an item deactivated during an update stays in the list until the next tick.
 */
using System.Collections.Generic;

public class IzCommonItem
{
    public IzCommonItem m_kPre;
    public IzCommonItem m_kNext;

    public virtual void Reset()
    { }

    public virtual void OnUpdate(float fIntervalTime)
    {
    }
};

public class IzCommonItemManager<T> : Engine.ITick where T : IzCommonItem, new()
{

    /// <summary>
    /// Set by the first manager constructed; later constructions log an error and return before
    /// registering with the tick manager.
    /// </summary>
    public static IzCommonItemManager<T> ms_kSig;

    public IzCommonItemManager()
    {
        if (ms_kSig != null)
        {
            Logger.LogError("This is a singlon: " + this);
            return;
        }

        ms_kSig = this;

        // cache data
        m_listCache = new HashSet<T>();

        // deactive object
        m_listDeactive = new HashSet<T>();

        Singleton<Engine.TickManager>.Instance.AddTick(this);
    }

    public T GetItem()
    {
        T item;

        if (m_listCache.Count > 0)
        {
            var kEmur = m_listCache.GetEnumerator();
            kEmur.MoveNext();
            item = kEmur.Current;
            m_listCache.Remove(item);
        }
        else
        {
            item = new T();
        }

        item.Reset();

        return item;
    }

    public void Active(T kItem)
    {
        kItem.m_kNext = m_kActiveRoot;
        kItem.m_kPre = null;
        if (m_kActiveRoot != null)
            m_kActiveRoot.m_kPre = kItem;

        m_kActiveRoot = kItem;
    }

    public void Deactive(T kItem)
    {
        // Removal is deferred so the list is never relinked while OnTick walks it, and the set
        // ignores a second Deactive of the same item.
        m_listDeactive.Add(kItem);
    }

    void ReclaimItemImpl(T kItem)
    {
        if (kItem.m_kPre != null)
            kItem.m_kPre.m_kNext = kItem.m_kNext;

        if (kItem.m_kNext != null)
            kItem.m_kNext.m_kPre = kItem.m_kPre;

        // Removing the head moves the root to its successor, or to null when the list empties.
        if (kItem == m_kActiveRoot)
            m_kActiveRoot = kItem.m_kNext as T;

        kItem.m_kPre = null;
        kItem.m_kNext = null;

        m_listCache.Add(kItem);
    }

    public void OnTick(float fIntervalTime)
    {
        // reclaim deactived object
        {
            var emur = m_listDeactive.GetEnumerator();
            while (emur.MoveNext())
                ReclaimItemImpl(emur.Current);

            m_listDeactive.Clear();
        }

        // update alived object
        {
            var pkItem = m_kActiveRoot;
            while (pkItem != null)
            {
                pkItem.OnUpdate(fIntervalTime);
                pkItem = pkItem.m_kNext as T;
            }
        }
    }

    private HashSet<T> m_listCache;
    private T m_kActiveRoot;
    private HashSet<T> m_listDeactive;
};
