/*
 * Behaviour-tree action that logs its single configured integer on each run and always reports
 * true.
 */
using UnityEngine;
using Module.Log;

namespace AI
{
    public class Action_Test : BTNode<EntityBase>
    {
        public int m_test;
        public override void Init(params object[] list)
        {
            m_test = (int)list[0];

        }

        public override bool Run(EntityBase obj)
        {
            Logger.Log("SSSSSS = " + m_test);
			return true;
        }


    }
}
