/*
 * Passes when the jjcForceAttack flag in the entity's AI memory is set; nothing else is checked.
 */
using Engine;
using UnityEngine;


namespace AI
{
    public class Condition_JJCForceAttack : BTNode<EntityBase>
    {
        public override void Init(params object[] list)
        {

        }

        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();

            bool bRes = memory.jjcForceAttack;

            return Result(bRes);
        }
    }
}
