/*
 * Adds configured hit-point modifiers and a damage amplification into the shared SkillSettle
 * totals whenever the node runs in a buff's behavior tree. Init reads thirteen floats. Run adds
 * each one to its matching total, raises the hit-point vampire and counter flags when any of their
 * three values is nonzero, and always succeeds. On_Quit does nothing.
 */
using UnityEngine;

namespace Buff
{
    public class Action_UpdateSettle_Hp : BTNode<BuffEventContext>
    {
        public float m_fBaseHpFactor = 0f;
        public float m_fBaseHpFix = 0f;
        public float m_fFinalHpFactor = 1f;
        public float m_fHpSkillFactor = 1f;
        public float m_fHpOtherFactor = 1f;
        public float m_fBaseHpCriticalFactor = 0f;

        public float m_fBaseHpVampireFactor = 0f;
        public float m_fBaseHpVampireFix = 0f;
        public float m_fFinalHpVampireFactor = 0f;

        public float m_fBaseHpCounterFactor = 0f;
        public float m_fBaseHpCounterFix = 0f;
        public float m_fFinalHpCounterFactor = 0f;

        public float m_buffDamFactor = 0;


        public override void Init(params object[] list)
        {
            	// Needs at least thirteen boxed floats in field order; index 12 is the damage
            	// amplification.
            	m_fBaseHpFactor = (float)list[0];
	            m_fBaseHpFix = (float)list[1];
	            m_fFinalHpFactor = (float)list[2];
	            m_fHpSkillFactor = (float)list[3];
	            m_fHpOtherFactor = (float)list[4];
	            m_fBaseHpCriticalFactor = (float)list[5];
	            	
	            m_fBaseHpVampireFactor = (float)list[6];
	            m_fBaseHpVampireFix = (float)list[7];
	            m_fFinalHpVampireFactor = (float)list[8];
	            
	            m_fBaseHpCounterFactor = (float)list[9];
	            m_fBaseHpCounterFix = (float)list[10];
	            m_fFinalHpCounterFactor = (float)list[11];
	            	
	            m_buffDamFactor = (float)list[12];
        }
        public override bool Run(BuffEventContext context)
        {
            Singleton<SkillSettle>.Instance.fBaseHpFactor += m_fBaseHpFactor;
            Singleton<SkillSettle>.Instance.fBaseHpFix += m_fBaseHpFix;
            Singleton<SkillSettle>.Instance.fFinalHpFactor += m_fFinalHpFactor;
            Singleton<SkillSettle>.Instance.fHpSkillFactor += m_fHpSkillFactor;
            Singleton<SkillSettle>.Instance.fHpOtherFactor += m_fHpOtherFactor;
            Singleton<SkillSettle>.Instance.fBaseHpCriticalFactor += m_fBaseHpCriticalFactor;
	
            Singleton<SkillSettle>.Instance.fBaseHpVampireFactor += m_fBaseHpVampireFactor;
            Singleton<SkillSettle>.Instance.fBaseHpVampireFix += m_fBaseHpVampireFix;
            Singleton<SkillSettle>.Instance.fFinalHpVampireFactor += m_fFinalHpVampireFactor;
            // Combined with |=, so once a node with a nonzero vampire value has run, the flag
            // stays true even if later nodes carry zeros. Here the flag is set at run time,
            // whereas the armor node sets its flags in Init.
            Singleton<SkillSettle>.Instance.bVampireHp |= (m_fBaseHpVampireFactor != 0 || m_fBaseHpVampireFix != 0 || m_fFinalHpVampireFactor != 0);

            Singleton<SkillSettle>.Instance.fBaseHpCounterFactor += m_fBaseHpCounterFactor;
            Singleton<SkillSettle>.Instance.fBaseHpCounterFix += m_fBaseHpCounterFix;
            Singleton<SkillSettle>.Instance.fFinalHpCounterFactor += m_fFinalHpCounterFactor;
            Singleton<SkillSettle>.Instance.bCounterHp |= (m_fBaseHpCounterFactor != 0 || m_fBaseHpCounterFix != 0 || m_fFinalHpCounterFactor != 0);


            // 伤害效果增幅
            Singleton<SkillSettle>.Instance.buffDamFactor += m_buffDamFactor;
            return true;
        }
        public override void On_Quit(BuffEventContext context)
        {

        }
    }
}
