/*
 * The Buff_* classes that BuffMgr registers for the attribute, timer, logic-status and settle
 * logic types (the ETB status buffs and two settle buffs are in BuffsMapping.cs). Each reads its
 * parameters from BuffVo.btparams (plus what the creator appends) in SetParams, and builds its
 * behaviour tree from the Action_* leaves of this folder, like the classes in BuffsMapping.cs.
 * The who parameters are WHO numbers: 1 caster, 2 owner, 3 trigger.
 */
namespace Buff
{
    #region 数值类

    /// <summary>On Init, changes one attribute of `who`. btparams: who, fixedVal, percentVal.</summary>
    public class Buff_UpdateAttribute : BuffBase
    {
        private readonly int m_attributeId;
        public int m_who;
        public float m_fixedVal;
        public float m_percentVal;

        protected Buff_UpdateAttribute(int attributeId)
        {
            m_attributeId = attributeId;
        }

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_fixedVal = (float)list[1];
            m_percentVal = (float)list[2];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateAttribute>(m_attributeId, m_who, m_fixedVal, m_percentVal, 0)
                );
        }
    }

    public class Buff_UpdateAttribute_MaxHP : Buff_UpdateAttribute
    {
        public Buff_UpdateAttribute_MaxHP() : base(RoleConst.ATTR_MAXHP) { }
    }

    public class Buff_UpdateAttribute_Att : Buff_UpdateAttribute
    {
        public Buff_UpdateAttribute_Att() : base(RoleConst.ATTR_ATT) { }
    }

    public class Buff_UpdateAttribute_Def : Buff_UpdateAttribute
    {
        public Buff_UpdateAttribute_Def() : base(RoleConst.ATTR_DEF) { }
    }

    public class Buff_UpdateAttribute_Crit : Buff_UpdateAttribute
    {
        public Buff_UpdateAttribute_Crit() : base(RoleConst.ATTR_CRIT) { }
    }

    public class Buff_UpdateAttribute_Speed : Buff_UpdateAttribute
    {
        public Buff_UpdateAttribute_Speed() : base(RoleConst.ATTR_SPEED) { }
    }

    #endregion

    #region timer buff

    /// <summary>
    /// Every `interval` seconds of its life, changes one attribute of `who`; each change counts
    /// towards maxtriggercount. btparams: who, interval, fixedVal, percentVal, percentType
    /// (2: percentVal is a share of the maximum).
    /// </summary>
    public class Buff_UpdateAttribute_OnTimer : BuffBase
    {
        private readonly int m_attributeId;
        public int m_who;
        public float m_interval;
        public float m_fixedVal;
        public float m_percentVal;
        public int m_percentType;

        protected Buff_UpdateAttribute_OnTimer(int attributeId)
        {
            m_attributeId = attributeId;
        }

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_interval = (float)list[1];
            m_fixedVal = (float)list[2];
            m_percentVal = (float)list[3];
            m_percentType = (int)list[4];
            AddEvent(BuffEvent.Timer);
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Timer),
                Leaf<Condition_Interval>(m_interval),
                Leaf<Action_UpdateAttribute>(m_attributeId, m_who, m_fixedVal, m_percentVal, m_percentType),
                Leaf<Action_TriggerCount>()
                );
        }
    }

    public class Buff_UpdateAttribute_HP_OnTimer : Buff_UpdateAttribute_OnTimer
    {
        public Buff_UpdateAttribute_HP_OnTimer() : base(RoleConst.ATTR_HP) { }
    }

    public class Buff_UpdateAttribute_Armor_OnTimer : Buff_UpdateAttribute_OnTimer
    {
        public Buff_UpdateAttribute_Armor_OnTimer() : base(RoleConst.ATTR_ARMOR) { }
    }

    /// <summary>While it lives, keeps the story text showing the owner's distance to the scene
    /// object of `targetIndex`. btparams: storyId, targetIndex.</summary>
    public class Buff_TouchStory_DisReport_OnTimer : BuffBase
    {
        public int m_storyId;
        public int m_targetIndex;

        public override void SetParams(params object[] list)
        {
            m_storyId = (int)list[0];
            m_targetIndex = (int)list[1];
            AddEvent(BuffEvent.Timer);
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Timer),
                Leaf<Action_TouchStory_DisReport>(m_storyId, m_targetIndex)
                );
        }
    }

    #endregion

    #region buff逻辑机

    /// <summary>btparams: who, spread type.</summary>
    public class Buff_Status_ShotSkillSpread : BuffBase
    {
        public int m_who;
        public int m_type;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_type = (int)list[1];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_ShotSkillSpread>(m_who, m_type)
                );
        }
    }

    /// <summary>btparams: who, skill type denied while the buff lives.</summary>
    public class Buff_Status_DenySkillType : BuffBase
    {
        public int m_who;
        public int m_skillType;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_skillType = (int)list[1];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateSkillDenyType>(m_skillType, m_who)
                );
        }
    }

    /// <summary>Kills `who` when `time` seconds have run. btparams: who, time.</summary>
    public class Buff_Status_DeathClock : BuffBase
    {
        public int m_who;
        public float m_time;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_time = (float)list[1];
            AddEvent(BuffEvent.Timer);
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Timer),
                Leaf<Condition_Interval>(m_time),
                Leaf<Action_Kill>(m_who)
                );
        }
    }

    /// <summary>
    /// 无敌: while it lives `who` stands in the BATI status, so BuffMgr refuses every buff that
    /// BATI clears. btparams: who.
    /// </summary>
    public class Buff_Status_God : BuffBase
    {
        public int m_who;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateETBStatus>((int)BuffLogicType.DAMAGE_SET_STATUS_ETB_BATI, m_who)
                );
        }
    }

    /// <summary>Pulls the owner towards a point. btparams: speed, radius; SkillSettle appends
    /// the point (the skill's source position).</summary>
    public class Buff_Status_Gravity : BuffBase
    {
        public float m_v;
        public float m_radius;
        public float m_dx;
        public float m_dy;
        public float m_dz;

        public override void SetParams(params object[] list)
        {
            m_v = (float)list[0];
            m_radius = (float)list[1];
            m_dx = (float)list[2];
            m_dy = (float)list[3];
            m_dz = (float)list[4];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_Gravity>(m_v, m_radius, m_dx, m_dy, m_dz)
                );
        }
    }

    /// <summary>Gives `who` another AI while the buff lives. btparams: who, ai id, [ai params].</summary>
    public class Buff_Status_AI : BuffBase
    {
        public int m_who;
        public int m_aiId;
        public object m_aiParams;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_aiId = (int)list[1];
            m_aiParams = list[2];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_PushAI>(m_who, m_aiId, m_aiParams)
                );
        }
    }

    /// <summary>Changes the camp of `who`. btparams: who, change type (1 the caster's camp,
    /// 2 the owner's camp, other: a camp of its own).</summary>
    public class Buff_Status_Camp : BuffBase
    {
        public int m_who;
        public int m_changeType;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_changeType = (int)list[1];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_Camp>(m_who, m_changeType)
                );
        }
    }

    /// <summary>The owner becomes the caster's slave (camp and AI master). No btparams.</summary>
    public class Buff_Status_Slave : BuffBase
    {
        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_Master>()
                );
        }
    }

    /// <summary>
    /// 标记: a mark has no logic of its own. Its buff effect (buffEffectId, shown by
    /// BuffEffectMgr when the buff is added) marks the owner, and BuffMgr.HasBuff finds it.
    /// </summary>
    public class Buff_Status_Mark : BuffBase
    {
    }

    /// <summary>btparams: who.</summary>
    public class Buff_Status_InVisible : BuffBase
    {
        public int m_who;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_InVisible>(m_who)
                );
        }
    }

    /// <summary>快速装填: changes the CD rate of one skill type. btparams: who, skill type, percentVal.</summary>
    public class Buff_Status_FastLoader : BuffBase
    {
        public int m_who;
        public int m_skillType;
        public float m_percentVal;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_skillType = (int)list[1];
            m_percentVal = (float)list[2];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_UpdateCDRate>(m_who, m_skillType, m_percentVal)
                );
        }
    }

    /// <summary>Ghost images behind `who`. btparams: who, radius, interval, lifetime.</summary>
    public class Buff_Status_ShadowBlur : BuffBase
    {
        public int m_who;
        public float m_radius;
        public float m_interval;
        public float m_lifetime;

        public override void SetParams(params object[] list)
        {
            m_who = (int)list[0];
            m_radius = (float)list[1];
            m_interval = (float)list[2];
            m_lifetime = (float)list[3];
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Init),
                Leaf<Action_Effect_ShadowBlur>(m_who, m_radius, m_interval, m_lifetime)
                );
        }
    }

    #endregion

    #region 正向 / 反向

    /// <summary>
    /// When the owner hits, `whouse` casts a skill at each entity around the owner within `dis`
    /// (who: 1 own side, 2 enemies, other: both). btparams: whouse, skillId, skillLv, who, dis.
    /// </summary>
    public class Buff_UseSkill_OnTargetAround : BuffBase
    {
        public int m_whouse;
        public int m_skillId;
        public int m_skillLv;
        public int m_who;
        public float m_dis;

        public override void SetParams(params object[] list)
        {
            m_whouse = (int)list[0];
            m_skillId = (int)list[1];
            m_skillLv = (int)list[2];
            m_who = (int)list[3];
            m_dis = (float)list[4];
            AddEvent(BuffEvent.Hit);
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Hit),
                Leaf<Action_UseSkill>(m_whouse, 3, m_skillId, m_skillLv, m_who, m_dis),
                Leaf<Action_TriggerCount>()
                );
        }
    }

    /// <summary>吸血: the owner's hits give it back hp. btparams: percentVal, fixVal, finalPercentVal.</summary>
    public class Buff_Settle_Vampire : BuffBase
    {
        public float m_percentVal;
        public float m_fixVal;
        public float m_finalPercentVal;

        public override void SetParams(params object[] list)
        {
            m_percentVal = (float)list[0];
            m_fixVal = (float)list[1];
            m_finalPercentVal = (float)list[2];
            AddEvent(BuffEvent.Hit);
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Hit),
                Leaf<Action_UpdateSettle_Hp>(0f, 0f, 0f, 0f, 0f, 0f, m_percentVal, m_fixVal, m_finalPercentVal, 0f, 0f, 0f, 0f),
                Leaf<Action_TriggerCount>()
                );
        }
    }

    /// <summary>减伤: the counterpart of Buff_Settle_AmplifyDamage for hits the owner takes; the
    /// values lower the damage. btparams: percentVal, fixVal, finalPercentVal.</summary>
    public class Buff_Settle_ReduceDamage : BuffBase
    {
        public float m_percentVal;
        public float m_fixVal;
        public float m_finalPercentVal;

        public override void SetParams(params object[] list)
        {
            m_percentVal = (float)list[0];
            m_fixVal = (float)list[1];
            m_finalPercentVal = (float)list[2];
            AddEvent(BuffEvent.Hited);
        }

        protected override BTNode<BuffEventContext> BT()
        {
            return Sequence(
                Leaf<Condition_IsEvent>(BuffEvent.Hited),
                Leaf<Action_UpdateSettle_Hp>(-m_percentVal, -m_fixVal, -m_finalPercentVal, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f),
                Leaf<Action_TriggerCount>()
                );
        }
    }

    #endregion
}
