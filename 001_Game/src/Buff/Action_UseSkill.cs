/*
 * Makes one entity cast a fixed skill on either a single target or every entity in range, as a
 * buff action. Init reads the caster selector, target selector, skill id and level, side filter
 * and radius. Run gathers the targets into victims, calls UseSkill for each one, and succeeds if
 * any cast succeeded. The three lists are reused across runs and emptied at the end of each Run.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Buff
{
    public class Action_UseSkill : BTNode<BuffEventContext>
    {
        public int m_whouse;
        public int m_towho;
        public int m_skillId;
        public int m_skillLv;

        public int m_who;
        public float m_dis;
        private float m_skillSpeed;

        List<EntityBase> mates = new List<EntityBase>();
        List<EntityBase> enemys = new List<EntityBase>();
        List<EntityBase> victims = new List<EntityBase>();

        public override void Init(params object[] list)
        {
            m_whouse = (int)list[0];
            m_towho = (int)list[1];
            m_skillId = (int)list[2];
            m_skillLv = (int)list[3];
       
            m_who = (int)list[4];
            m_dis = (float)list[5];

            m_skillSpeed = DataEntry.skillsModel.GetSkillSpeed(m_skillId, m_skillLv);
        }
        public override bool Run(BuffEventContext context)
        {
            EntityBase whouse = context.Who(m_whouse);
            EntityBase towho;

            // Selector 3 switches to area mode. Entities are gathered in a full 360-degree view of
            // radius m_dis around context.Who(2), then filtered by m_who: 1 keeps mates, 2 keeps
            // enemies, and any other value keeps both.
            if (m_towho == 3)
            {
                towho = context.Who(2);
                towho.GetObjsInView(360, m_dis, out mates, out enemys);
                if (m_who == 1)//己方
                {
                    victims = mates;
                }
                else if (m_who == 2)
                {
                    victims = enemys;
                }
                else
                {
                    victims.AddRange(mates);
                    victims.AddRange(enemys);
                }
            }
            else
            {
                // Any other selector targets exactly one entity, the one context.Who returns for
                // it.
                victims.Add(context.Who(m_towho));
            }

            // For example, with three victims where only the second cast succeeds, ret ends true;
            // with nobody in range it stays false.
            bool ret = false;
            foreach(EntityBase e in victims)
            {
                if (whouse.UseSkill(m_skillId, m_skillLv, whouse.camp, e))
                    ret = true;
            }
            // Clearing here keeps the next Run from seeing this run's targets.
            mates.Clear();
            enemys.Clear();
            victims.Clear();
            return ret;
        }
        public override void On_Quit(BuffEventContext context)
        {

        }
    }
}
