/*
 * Behaviour-tree action that drops the current target from the entity's AI memory on every run and
 * always reports true.
 */
using UnityEngine;

namespace AI
{
    public class Action_MemClearTarget : BTNode<EntityBase>
    {
        public override void Init(params object[] list)
        {
        }
        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();
            memory.ClearTarget();
            return true;
        }
    }
}
