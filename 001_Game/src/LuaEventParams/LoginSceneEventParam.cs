/*
 * Passes the target slot and the transition effect type for the login scene as plain fields.
 */
using LuaInterface;

namespace LuaEventParams
{
    internal class LoginSceneEventParam
    {
        public int TargetSlot; // 进入游戏后的目标槽位
        public string SwitchType; // 过渡特效种类
    }
}
