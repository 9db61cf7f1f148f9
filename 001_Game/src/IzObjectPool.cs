/*
 * A pool of reusable elements. The constructor makes `size` elements up front and gives each the
 * pool's parameter (a parent object or a template) through InitData; FetchObject hands out an idle
 * one (making a new one when all are busy) after InitForUse(param); ReturnObject clears it and
 * keeps it for the next fetch.
 */
using System.Collections.Generic;

public class IzObjectPool<T> where T : IzPoolElement, new()
{
    private readonly Stack<T> m_kIdle = new Stack<T>();
    private readonly object m_kInitParam;

    public IzObjectPool(int size) : this(size, null as object)
    {
    }

    public IzObjectPool(int size, UnityEngine.GameObject parent) : this(size, (object)parent)
    {
    }

    public IzObjectPool(int size, UnityEngine.Transform parent) : this(size, (object)parent)
    {
    }

    private IzObjectPool(int size, object initParam)
    {
        m_kInitParam = initParam;
        for (int i = 0; i < size; i++)
            m_kIdle.Push(Create());
    }

    private T Create()
    {
        T element = new T();
        element.InitData(m_kInitParam);
        return element;
    }

    public T FetchObject(object param = null)
    {
        T element = m_kIdle.Count > 0 ? m_kIdle.Pop() : Create();
        element.InitForUse(param);
        return element;
    }

    public void ReturnObject(T element)
    {
        if (element == null)
            return;
        element.Clear();
        m_kIdle.Push(element);
    }
}
