/*
 * Buff action that changes one attribute of the entity picked by m_who by a fixed and a percent
 * amount on each Run, counting the Runs. On quit it reverses the summed change, but only for the
 * attributes that NeedClear lists. Every other change, including health, stays after quit.
 */
using UnityEngine;
namespace Buff
{
    public class Action_UpdateAttribute:BTNode<BuffEventContext>
    {
        public int m_attributeId;
        public int m_who;
        public float m_fixedVal;
        public float m_percentVal;
        public int m_percentType;
        /// <summary>
        /// Number of Runs that actually applied a change. On_Quit scales its reversal by this count
        /// and then resets it to 0.
        /// </summary>
        private int m_count;


        public override void Init(params object[] list)
        {
            m_attributeId = (int)list[0];
            m_who = (int)list[1];
            m_fixedVal = (float)list[2];
            m_percentVal = (float)list[3];
            m_percentType = (int)list[4];
            m_count = 0;
        }

        public override bool Run(BuffEventContext context)
        {
            // When a scene exists, it is ExactSync and the main role is not the judge, Run changes
            // nothing and is not counted. A later quit therefore reverses nothing for that Run.
            if (EntityMainRole.Instance.Scene != null && EntityMainRole.Instance.Scene.ExactSync && !EntityMainRole.Instance.IsJudge)
            {//精确同步的幻影攻击特效播放
                return true;
            }
            EntityBase attacker = context.Who(1);
            EntityBase target = context.Who(m_who);
            switch (m_attributeId)
            {
              
                case (int)enAttributeType.Health:
                    {
                        // Percent type 2 folds the percent into one flat amount based on max
                        // health: fixed 10, max health 200 and percent 0.1 give 30, passed with 0
                        // as the percent.
                        if (m_percentType == 2)
                            target.UpdateAttribute(m_attributeId, m_fixedVal + target.GetAttribute((int)enAttributeType.MaxHealth) * m_percentVal, 0, 0, attacker);
                        else
                            target.UpdateAttribute(m_attributeId, m_fixedVal, m_percentVal, 0, attacker);
                        // Checks for death right after every health change and credits Who(1).
                        target.TryDie(context.Who(1));
                    }
                    break;
                case (int)enAttributeType.MaxMana:
                    {
                        // Same folding as for health, but the base is MaxMana itself.
                        if (m_percentType == 2)
                            target.UpdateAttribute(m_attributeId, m_fixedVal + target.GetAttribute((int)enAttributeType.MaxMana) * m_percentVal, 0);
                        else
                            target.UpdateAttribute(m_attributeId, m_fixedVal, m_percentVal);
                    }
                    break;
                default:
                    {
                        target.UpdateAttribute(m_attributeId, m_fixedVal, m_percentVal);
                    }
                    break;
            }
            m_count++;
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
            if (NeedClear(m_attributeId))
            {
                EntityBase target = context.Who(m_who);
                // The reversal uses the raw configured values: speed +5 applied three times gives
                // -15 fixed and the matching negative percent.
                target.UpdateAttribute(m_attributeId, -1 * m_count * m_fixedVal, -1 * m_count * m_percentVal);
                m_count = 0;
            }
        }

        /// <summary>
        /// Only these five attribute ids are undone on quit.
        /// </summary>
        private bool NeedClear(int attrId)
        {
            switch(attrId)
            {
                case (int)enAttributeType.Speed:
                    return true;
                case (int)enAttributeType.MagicADPower:                    
                        return true;
                case (int)enAttributeType.POWPractical: 
                        return true;
                case (int)enAttributeType.SkillCDRate: 
                        return true;
                case (int)enAttributeType.AttackSpeed: 
                        return true;
                default:
                    return false;
            }
        }
    }
}
