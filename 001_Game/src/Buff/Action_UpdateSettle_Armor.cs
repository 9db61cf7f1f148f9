/*
 * Adds a configured set of armor modifiers into the shared SkillSettle totals each time it runs,
 * as a leaf node in a buff's behavior tree. Init reads twelve floats from the node's argument list
 * and also sets the settlement's vampire and counter flags for armor. Run then adds every stored
 * value to its matching SkillSettle total and always reports success. On_Quit does nothing, so
 * totals added by Run are never taken back by this node.
 */
using UnityEngine;

namespace Buff
{
    public class Action_UpdateSettle_Armor : BTNode<BuffEventContext>
    {
        public float m_fBaseArmorFactor = 0f;
        public float m_fBaseArmorFix = 0f;
        /// <summary>
        /// These defaults (1 for the final, skill and other factors, 0 elsewhere) only matter for a
        /// node that is never initialised, because Init overwrites every field.
        /// </summary>
        public float m_fFinalArmorFactor = 1f;
        public float m_fArmorSkillFactor = 1f;
        public float m_fArmorOtherFactor = 1f;
        public float m_fBaseArmorCriticalFactor = 0f;

        public float m_fBaseArmorVampireFactor = 0f;
        public float m_fBaseArmorVampireFix = 0f;
        public float m_fFinalArmorVampireFactor = 0f;

        public float m_fBaseArmorCounterFactor = 0f;
        public float m_fBaseArmorCounterFix = 0f;
        public float m_fFinalArmorCounterFactor = 0f;

        public override void Init(params object[] list)
        {
            // The list must hold at least twelve entries, each a boxed float: unboxing an int or
            // double to float throws InvalidCastException, and a shorter list throws
            // IndexOutOfRangeException.
            m_fBaseArmorFactor = (float)list[0];
            m_fBaseArmorFix = (float)list[1];
            m_fFinalArmorFactor = (float)list[2];
            m_fArmorSkillFactor = (float)list[3];
            m_fArmorOtherFactor = (float)list[4];
            m_fBaseArmorCriticalFactor = (float)list[5];
            m_fBaseArmorVampireFactor = (float)list[6];
            m_fBaseArmorVampireFix = (float)list[7];
            m_fFinalArmorVampireFactor = (float)list[8];
            // The flag is assigned when the node is initialised, not when it runs. It is true if
            // any of the three vampire values is nonzero, and a later Init of another armor node
            // replaces it rather than combining with it.
            Singleton<SkillSettle>.Instance.bVampireArmor = (m_fBaseArmorVampireFactor != 0 || m_fBaseArmorVampireFix != 0 || m_fFinalArmorVampireFactor != 0);

            m_fBaseArmorCounterFactor = (float)list[9];
            m_fBaseArmorCounterFix = (float)list[10];
            m_fFinalArmorCounterFactor = (float)list[11];
            // Same rule as the vampire flag, for the three counter values.
            Singleton<SkillSettle>.Instance.bCounterArmor = (m_fBaseArmorCounterFactor != 0 || m_fBaseArmorCounterFix != 0 || m_fFinalArmorCounterFactor != 0);
        }
        public override bool Run(BuffEventContext context)
        {
            // Each Run adds its values once more. A node run twice in one settlement contributes
            // twice, on top of whatever SkillSettle already held.
            Singleton<SkillSettle>.Instance.fBaseArmorFactor += m_fBaseArmorFactor;
            Singleton<SkillSettle>.Instance.fBaseArmorFix += m_fBaseArmorFix;
            Singleton<SkillSettle>.Instance.fFinalArmorFactor += m_fFinalArmorFactor;
            Singleton<SkillSettle>.Instance.fArmorSkillFactor += m_fArmorSkillFactor;
            Singleton<SkillSettle>.Instance.fArmorOtherFactor += m_fArmorOtherFactor;
            Singleton<SkillSettle>.Instance.fBaseArmorCriticalFactor += m_fBaseArmorCriticalFactor;

            Singleton<SkillSettle>.Instance.fBaseArmorVampireFactor += m_fBaseArmorVampireFactor;
            Singleton<SkillSettle>.Instance.fBaseArmorVampireFix += m_fBaseArmorVampireFix;
            Singleton<SkillSettle>.Instance.fFinalArmorVampireFactor += m_fFinalArmorVampireFactor;

            Singleton<SkillSettle>.Instance.fBaseArmorCounterFactor += m_fBaseArmorCounterFactor;
            Singleton<SkillSettle>.Instance.fBaseArmorCounterFix += m_fBaseArmorCounterFix;
            Singleton<SkillSettle>.Instance.fFinalArmorCounterFactor += m_fFinalArmorCounterFactor;

            return true;
        }
        public override void On_Quit(BuffEventContext context)
        {

        }
    }

}
