/*
 * Empty virtual base for per-entity special effects; BuffEffectMgr stores its Ghost instances as
 * this type.
 */
using UnityEngine;



namespace Buff
{
    public class SpecialEffect : IBuffEffect
    {
        public virtual void InitEffect(object param = null)
        {
        }

        public virtual void Clear()
        {
        }

        public virtual void ForceClear()
        {

        }
      
    }
}
