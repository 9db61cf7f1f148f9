/*
 * Behaviour-tree action that halts the entity's movement on each run, passing true to MoveStop,
 * and always reports true.
 */
using UnityEngine;
namespace AI
{
	/// <summary>
	/// 停止
	/// </summary>
	public class Action_MoveStop : BTNode<EntityBase>
    {
        public override void Init(params object[] list)
        {
        }

        public override bool Run(EntityBase obj)
        {
            obj.MoveStop(true);
            return true;
        }



    }
}
