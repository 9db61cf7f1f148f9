/*
 * Carries a flag for sending or replying together with a string array of arguments.
 */
using LuaInterface;

namespace LuaEventParams
{
    public class SystemSetEventParam
    {
        public int sign; // 0 发送，1 回复
        public string[] param;
    }
}
