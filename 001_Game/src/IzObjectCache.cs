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
        m_dictNodes = new Dictionary<K, LinkedListNode<V>>(cacheSize);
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
            LinkedListNode<V> n = m_dictNodes[idx];
            m_dictNodes.Remove(idx);
            m_listCache.Remove(n);
            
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
        m_dictNodes.Add(idx, node);

        // Example: with size 3, the third push makes the count 3, so the first value is evicted
        // and returned, leaving two entries; otherwise default is returned.
        if (m_dictIndex.Count >= m_iCacheSize)
        {
            var first = m_listCache.First;
            var head = first.Value;
            m_listCache.RemoveFirst();

            K fIdx = default(K);
            // The evicted key is the one whose list node is the removed first node.
            foreach (var kv in m_dictNodes)
            {
                if (ReferenceEquals(kv.Value, first))
                {
                    fIdx = kv.Key;
                    break;
                }
            }
            if (m_dictIndex.ContainsKey(fIdx))
            {
                m_dictIndex.Remove(fIdx);
                m_dictNodes.Remove(fIdx);
            }

            return head;
        }

        return default(V);
    }

    private LinkedList<V> m_listCache;
    private Dictionary<K, V> m_dictIndex;
    private Dictionary<K, LinkedListNode<V>> m_dictNodes;
    private int m_iCacheSize;
};
