/*
 * Passes when the AI memory's GetCurTarget returns a non-null entity; Init takes no arguments.
 */
using Engine;


namespace AI
{
    public class Condition_HasTarget : BTNode<EntityBase>
    {
        public override void Init(params object[] list)
        {

        }

        public override bool Run(EntityBase obj)
        {
            AIMemory memory = obj.GetAIMemory();

            EntityBase tgt = memory.GetCurTarget();

            bool bRes = (null != tgt);
            return Result(bRes);
        }
    }
}
