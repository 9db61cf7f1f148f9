/*
 * Forwards game events to Lua. ContinueNewbie sends a bare continue event; Trigger packs an event
 * name and value into a ScriptTriggerParam and dispatches it.
 */
using UnityEngine;
using Engine;
using LuaEventParams;

public class ScriptTriggerManager : Singleton<ScriptTriggerManager>
{
    public void ContinueNewbie()
    {
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_CONTINUE_NEWBIE);
    }

	public void Trigger(string eventName, string eventValue)
	{
        ScriptTriggerParam param = new ScriptTriggerParam();
        param.eventName = eventName;
        param.eventValue = eventValue;
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_SCRIPT_TRIGGER, param);
	}

	public void Init()
	{}
}
