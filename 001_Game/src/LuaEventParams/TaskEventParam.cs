/*
 * Bundles NpdId with lists of module ids, levels, types, module names and tasks, plus two return
 * fields. None of the lists has an initializer, so each one starts as null until the sender
 * assigns it.
 */
using System.Collections.Generic;
using LuaInterface;
using Msg.ClientMessage;
using Table;

namespace LuaEventParams
{
    public class TaskEventParam
    {
        public int NpdId;
        public List<int> ModuleIDs;
        public List<int> Levels;
        public List<int> TypeList; // 扩展接口
        public List<string> ModuleNames;// 扩展接口
        public List<int> TaskList;
        // 翻牌处理
        public int returnId;
        public int returnType;
    }
}
