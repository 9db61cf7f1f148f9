/*
 * Holds values by key in insertion order and evicts the oldest once the dictionary count reaches
 * the size. GetObject takes a hit out of both the dictionary and the list and returns it, or
 * returns default on a miss.
 */
using System.Collections.Generic;


public sealed class IzObjectCache<K, V> where V : new()
{
    public IzObjectCache(int cacheSize)
    {
        m_listCache = new LinkedList<V> ();
        m_dictIndex = new Dictionary<K, V>(cacheSize);
        m_iCacheSize = cacheSize;
    }

    public int CacheSize
    {
        get { return m_iCacheSize; }
    }

    public int Count
    {
        get { return m_listCache.Count; }
    }

    public V GetObject(K idx)
    {
        if (m_dictIndex.ContainsKey(idx))
        {
            V v = m_dictIndex[idx];
            m_dictIndex.Remove(idx);
            
            //remove from linked list
            V tmp = default(V);
            foreach (var kv in m_listCache)
            {
               if(kv.Equals(v))
                  tmp = kv;
            }
            if (m_listCache.Contains(tmp))
            {
                m_listCache.Remove(tmp);
            }
            
            return v;
        }
        return default(V);
    }

    public V PushIntoCache(K idx, V value)
    {
        var node = new LinkedListNode<V>(value);
        m_listCache.AddLast(node);
        // Dictionary.Add throws when the key is already present.
        m_dictIndex.Add(idx, value);

        // Example: with size 3, the third push makes the count 3, so the first value is evicted
        // and returned, leaving two entries; otherwise default is returned.
        if (m_dictIndex.Count >= m_iCacheSize)
        {
            var head = m_listCache.First.Value;
            m_listCache.RemoveFirst();

            K fIdx = default(K);
            // The evicted key is found by value equality, taking the first matching entry.
            foreach (var kv in m_dictIndex)
            {
                V tn = kv.Value;
                if (tn.Equals(head))
                {
                    fIdx = kv.Key;
                    break;
                }
            }
            if (m_dictIndex.ContainsKey(fIdx))
            {
                m_dictIndex.Remove(fIdx);
            }

            return head;
        }

        return default(V);
    }

    private LinkedList<V> m_listCache;
    private Dictionary<K, V> m_dictIndex;
    private int m_iCacheSize;
};
