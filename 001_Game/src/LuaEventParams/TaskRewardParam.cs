/*
 * Identifies a task reward by two integers, its id and its type.
 */
using LuaInterface;

namespace LuaEventParams
{
    public class TaskRewardParam
    {
        public int id;
        public int type;
    }
}
