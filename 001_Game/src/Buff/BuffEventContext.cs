/*
 * Carries what a buff event needs: the buff, the event, the caster, owner and trigger entities, a
 * time and a bag of named parameters. Who picks one entity by a WHO value, and GetParam reads the
 * bag.
 */
using System.Collections.Generic;

namespace Buff
{
    /// <summary>
    /// 用来描述event发生的上下文
    /// </summary>
    public class BuffEventContext
    { 
        public BuffEventContext()
        {
            paramList = new Dictionary<string,object>();
        }

        public object GetParam(string paramName)
        {
            // A missing name yields -1 boxed as an int, so callers cannot tell an absent key from
            // a stored -1.
            object ret = -1;
            if (!paramList.TryGetValue(paramName, out ret))
            {
                ret = -1;
            }
            return ret;
        }

        public EntityBase Who(int who)
        {
            if (who == (int)WHO.OWNER)
            {
                return owner;
            }
            else if (who == (int)WHO.CASTER)
            {
                return caster;
            }
            else if (who == (int)WHO.TRIGGER)
            {
                return trigger;
            }
            // Any other value falls back to the owner.
            return owner;
        }

        public BuffBase buff;
        public BuffEvent buffEvent;
        public Dictionary<string, object> paramList;
        public EntityBase caster;
        public EntityBase owner;
        public EntityBase trigger;
        public float time;
    }
}
