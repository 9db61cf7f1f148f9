/*
 * Base behaviour-tree node. Init stores the children, Run succeeds by default, On_Enter and
 * On_Quit recurse through the children, and Result applies the inversion set by Not().
 */
using UnityEngine;

public class BTNode<T>
{
	protected BTNode<T>[] m_ChildNodes;
	protected bool m_not;

	public virtual void Init(params object[] list)
	{
		// The cast succeeds only when the params array is itself a BTNode<T>[]; a plain object[]
		// throws InvalidCastException.
		m_ChildNodes = (BTNode<T>[])list;

        // Because Init resets the flag, Not() takes effect only when called after Init.
        m_not = false;
    }

    public virtual bool Run(T obj)
	{
        return this.Result(true);
	}

    public virtual void On_Enter(T obj)
	{
		if(m_ChildNodes != null)
		{
			foreach(var n in m_ChildNodes)
			{
                n.On_Enter(obj);
			}
		}
	}

    public virtual void On_Quit(T obj)
	{
		if(m_ChildNodes != null)
		{
			foreach(var n in m_ChildNodes)
			{
				n.On_Quit(obj);
			}
		}
	}

	public void Not()
	{
		this.m_not = true;
	}

	protected bool Result(bool result)
	{
		return m_not ? !result : result;
	}

	public virtual string SyncOut()
	{
		return "";
	}

	public virtual void SyncIn(string str)
	{
		
	}
}
