/*
 * Holds a list of resource ids; the constructor creates it, so a new instance starts with an empty
 * list rather than null.
 */
using System.Collections.Generic;
using LuaInterface;

namespace LuaEventParams
{
    public class ResourceParam
    {
        /// <summary>
        /// 资源id列表
        /// </summary>
        public List<int> disableList;

        public ResourceParam()
        {
            disableList = new List<int>();
        }
    }
}
