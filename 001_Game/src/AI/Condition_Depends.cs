/*
 * Passes or fails with the fixed boolean given as the first Init argument, whatever the entity.
 */
using Engine;

namespace AI
{
    public class Condition_Depends : BTNode<EntityBase>
    {
        public bool m_result;

        public override void Init(params object[] list)
        {
            m_result = (bool)list[0];
        }

        public override bool Run(EntityBase obj)
        {
            var result = m_result;

            return Result(result);
        }
    }
}
