/*
 * Behaviour-tree action that moves the entity toward the current target's present position on each
 * run. It does nothing when there is no target and always reports true.
 */
using UnityEngine;
namespace AI
{
	/// <summary>
	/// 追击
	/// </summary>
	public class Action_Pursuit : BTNode<EntityBase>
    {
        public override void Init(params object[] list)
        {
        }

        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();

            EntityBase target = memory.GetCurTarget();
            if (target != null)
                obj.MoveTo(target.position);

            return true;
        }


    }
}
