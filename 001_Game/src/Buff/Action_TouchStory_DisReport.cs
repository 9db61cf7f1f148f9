/*
 * Buff action that shows story m_storyId through CopyStoryManager. It passes the
 * UtilsExtends.DistanceOnXZ result between Who(2)'s position and the position of the entity
 * EntityManager returns for index m_targetIndex.
 */
using UnityEngine;
namespace Buff
{
    public class Action_TouchStory_DisReport : BTNode<BuffEventContext>
    {
        public int m_storyId;
        public int m_targetIndex;

        public override void Init(params object[] list)
        {
            m_storyId = (int)list[0];
            m_targetIndex = (int)list[1];
        }

        public override bool Run(BuffEventContext context)
        {
            EntityBase selfTarget = context.Who(2);
            EntityBase targetTarget = EntityManager.Instance.GetEntityByIndex(m_targetIndex);
            // If no entity is found at that index, the story is not shown, but Run still returns
            // true.
            if (targetTarget != null)
            {
                CopyStoryManager.Instance.Show(m_storyId, UtilsExtends.DistanceOnXZ(selfTarget.position, targetTarget.position));
            
            }
            return true;
        }
        public override void On_Quit(BuffEventContext context)
        {
        }
    }
}
