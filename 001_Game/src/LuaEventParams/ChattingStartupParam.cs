/*
 * Carries chat startup settings: a chat type, a channel number and a target player, whose id -1
 * and empty name are the defaults when no target is set.
 */
using LuaInterface;
using Table;

/// <summary>
/// 聊天模块启动参数
/// </summary>
namespace LuaEventParams
{
    public class ChattingStartupParam
    {
        public CHAT_TYPE ChatType;
        public int ChannelType;
        public int TargetPlayerId = -1;
        public string TargetName = "";
    }
}
