/*
 * Stack-backed object pool, prefilled with poolSize reset objects, that hands them out and takes
 * them back under a lock so several threads can share it.
 */
using System.Collections;
using System.Collections.Generic;

public sealed class LockedPool<T> where T : ILockedPoolElement, new()
{
    Stack<T> m_Pools;
    int m_PoolSize;

    public LockedPool(int poolSize)
    {
        m_Pools = new Stack<T>(poolSize);
        m_PoolSize = poolSize;
        for (int iPool = 0; iPool < poolSize; ++iPool)
        {
            T t = default(T) == null ? new T() : default(T);
            t.Reset();
            m_Pools.Push(t);
        }
    }

    /// <summary>
    /// When the pool is empty, Resize runs inside the same lock, so running out grows the pool
    /// instead of failing.
    /// </summary>
    public T Pop()
    {
        lock (this)
        {
            if (m_Pools.Count <= 0)
                Resize();
            return m_Pools.Pop();
        }
    }

    /// <summary>
    /// Reset runs before the lock is taken, so the caller must not touch the object after pushing
    /// it. Null is ignored.
    /// </summary>
    public void Push(T t)
    {
        if (t != null)
        {
            t.Reset();
            lock (this)
            {
                m_Pools.Push(t);
            }
        }
    }

    /// <summary>
    /// Grows by half the current total, with at least one object: from 10 it adds 5 (total 15),
    /// then 7 (total 22); from 1 it adds 1.
    /// </summary>
    private void Resize()
    {
        int resizeSize = m_PoolSize / 2;
        if (resizeSize <= 0) resizeSize = 1;
        for (int iPool = 0; iPool < resizeSize; ++iPool)
        {
            T t = default(T) == null ? new T() : default(T);
            t.Reset();
            m_Pools.Push(t);
        }
        m_PoolSize += resizeSize;
    }
}
