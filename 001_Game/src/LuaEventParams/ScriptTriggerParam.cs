/*
 * Pairs an event name with a string value for a script trigger.
 */
using LuaInterface;

namespace LuaEventParams
{
    class ScriptTriggerParam
    {
        public string eventName;
        public string eventValue;
    }

}
