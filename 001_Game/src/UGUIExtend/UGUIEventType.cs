/*
 * The kinds of uGUI event a listener can ask for. UGUIEventHandlerBase.AddListener (and the Lua-facing
 * UGUIEventHandler and UtilsForLua.AddComponentListener / AddListenerForCP) take one of these.
 * EU_CHANGE and EU_ONCHANGE are an InputField's end-of-edit and every-change events; the pointer
 * kinds are delivered by UGUIEventHandlerBase.
 */
namespace UGUIExtend
{
    public enum UGUIEventType
    {
        EU_NONE,
        EU_CHANGE,
        EU_ONCHANGE,
        EU_POINTERDOWN,
        EU_POINTERUP,
        EU_POINTERCLICK,
        EU_BEGINDRAG,
        EU_DRAG,
        EU_ENDDRAG,
        EU_LONGPRESS,   // the pointer stayed down for UGUIEventHandlerBase.LONG_PRESS_TIME seconds
    }
}
