/*
 * Bundles the button choice from a copy result page, the next scene id and the award data.
 */
using LuaInterface;

namespace LuaEventParams
{
    internal class CopyResultEventParam
    {
        public int sign;      // 0 = 关闭页面 1 = 重来一次 2 =下一关
        public int sceneId;   // 下一关卡id（第二个按钮显示）
        public CopyAwardModel data;
    }
}
