/*
 * Behaviour-tree check of whether an entity is at least m_dis from its BornPos.
 */
using Engine;
using UnityEngine;

namespace AI
{
	public class Condition_FarawayFromHome : BTNode<EntityBase>
	{
        public float m_dis;

		public override void Init (params object[] list)
		{
			// Needs a boxed float; a boxed int throws on this unboxing cast.
			m_dis = (float)list[0];
		}
	    public override bool Run(EntityBase obj)
	    {
            bool bRes = Vector3.Distance(obj.position, obj.BornPos) >= m_dis;
	        return Result(bRes);
	    }
	}
}
