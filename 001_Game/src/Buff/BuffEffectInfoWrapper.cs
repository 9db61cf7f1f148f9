/*
 * Bundles a buff's data and effect group with its holder entity.
 */
namespace Buff
{
    internal struct BuffEffectInfoWrapper
    {
        public EntityBase attachTarget;                     // 挂载持有者
        public BuffVo buffVo;
        public BuffEffects effectGroup;
    }
}
