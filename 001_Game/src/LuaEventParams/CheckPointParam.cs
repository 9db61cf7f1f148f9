/*
 * Holds the index of a progress widget's checkpoint and its description text.
 */
using LuaInterface;

namespace LuaEventParams
{
    /// <summary>
    /// 进度控件传参
    /// </summary>
    public class CheckPointParam
    {
        public int index;
        public string desc;
    }
}
