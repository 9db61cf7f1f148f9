/*
 * Behaviour-tree action that chooses the entity's current target. It seeds memory with a fixed
 * entity looked up by index. It may then replace that target with the most-damage entity (type 1)
 * or with an entity picked from the list (type 2).
 */
using UnityEngine;
namespace AI
{
    /// <summary>
    /// 设置关注目标
    /// </summary>
    public class Action_SetTarget : BTNode<EntityBase>
    {
        public int m_index;
        public int m_type;
        
        EntityBase m_focusTarget;
        public override void Init(params object[] list)
        {
            m_index = (int)list[0];
            m_type = (int)list[1];
        }

        public override bool Run(EntityBase obj)
        {
            // The lookup is cached on the node; a null result is retried on the next run.
            if (m_focusTarget==null)//初始化目标
            {
               
                m_focusTarget = EntityManager.Instance.GetEntityByIndex(m_index);
            }



            AIMemory memory = obj.GetAIMemory();

            // The fixed entity only fills an empty slot, so an existing target is kept.
            if (memory.curTrg == null)
            {
                memory.curTrg = m_focusTarget;
            }

            if (m_type == 1)//设置挨打目标
            {
                // The most-damage entity replaces the target only when CheckTarget accepts it.
                EntityBase cev = memory.CheckTarget(memory.mostDamageTarget, 2);
                if (cev != null)
                    memory.curTrg = memory.mostDamageTarget;
                
            }
            else if (m_type == 2)//设置列表里的人
            {
                // PickTargetByType is tried with second argument 2 first, then 1; if both return
                // null, the current target is kept.
                EntityBase cev = memory.PickTargetByType(2, 2);
                if (cev == null)
                    cev = memory.PickTargetByType(2, 1);
                if (cev != null)
                    memory.curTrg = cev;
               
            }

           
            return Result(true);
        }


    }
}
