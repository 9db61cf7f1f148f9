/*
 * Behaviour-tree buff action. Run removes every buff with a positive id from the SkillSettle buff
 * list when its configured nice equals m_nice, or all such buffs when m_nice is -1.
 */
namespace Buff
{
    public class Action_UpdateSettle_ClearBuff : BTNode<BuffEventContext>
    {
        public int m_who;
        public int m_nice;

        public override void Init(params object[] list)
        {
            m_who = (int)list[0];
            m_nice = (int)list[1];
        }

        public override bool Run(BuffEventContext context)
        {
            Singleton<SkillSettle>.Instance.listBuff.RemoveAll(X => X.id > 0 && (m_nice == -1 || DataEntry.buffModel.GetConfig(X.id).nice == m_nice));
            return true;
        }

        public override void On_Quit(BuffEventContext context)
        {
        }
    }
}
