/*
 * Buff numbers that the code names directly. BUFF_52/53/54/58/104 are buff logic types (BuffVo.btid,
 * what BuffMgr.GetBuffType returns) for which SkillSettle hands the hit direction or a position to
 * the new buff: 52 hit back, 53 hit down, 54 hit fly (the ETB status numbers), 58 gets the position
 * of the entity it is added to, 104 the point the hit came from. PROPERLAYSTANDING is the buff id
 * (buff_conf) that EntityPlayer gives every player it sets up where this client has the say.
 */
namespace Buff
{
    public static class BuffType
    {
        public const int BUFF_52 = 52;
        public const int BUFF_53 = 53;
        public const int BUFF_54 = 54;
        public const int BUFF_58 = 58;
        public const int BUFF_104 = 104;

        public const int PROPERLAYSTANDING = 20;
    }
}
