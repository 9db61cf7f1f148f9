/*
 * Passes only for the EntityMainRole instance while its AutoFight state is AUTO_FIRE; other
 * entities fail.
 */
using Engine;

namespace AI
{
    public class Condition_IsAuto_Shoot : BTNode<EntityBase>
    {
        public override void Init(params object[] list)
        {
        }

        public override bool Run(EntityBase obj)
        {
            bool bRes = (obj.AutoFight == RoleConst.AUTO_FIGHT_STATE.AUTO_FIRE) && (obj == EntityMainRole.Instance);

            return Result(bRes);
        }
    }
}
