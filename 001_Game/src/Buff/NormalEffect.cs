/*
 * Wraps a spawned effect GameObject. Clear destroys Target, so Target must be set before Clear is
 * called.
 */
using UnityEngine;

namespace Buff
{
    class NormalEffect : IBuffEffect
    {
        public GameObject Target;
        public GameObject AttachTarget;

        public void InitEffect(object param = null)
        {
           
        }

        public void Clear()
        {
            Target.Destroy();
        }


    }
}
