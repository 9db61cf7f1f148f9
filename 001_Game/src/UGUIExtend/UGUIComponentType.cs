/*
 * The component a Lua listener is attached to by UtilsForLua.AddListenerForCP. The members and their
 * order are those the Lua library UGUIExtend.UGUIComponentType exposes (UGUIExtend_UGUIComponentTypeWrap);
 * DEFAULT means no particular component.
 */
namespace UGUIExtend
{
    public enum UGUIComponentType
    {
        BUTTON,
        BUTTONWRAPPER,
        SLIDER,
        SCROLLBAR,
        SCROLLRECT,
        TOGGLE,
        INPUTFIELD,
        DEFAULT,
    }
}
