/*
 * Tells Lua whenever a drag on this object ends, sending C2L_DRAG_END_EVENT without the pointer
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Lua;
public class EventOnDrag : MonoBehaviour,IEndDragHandler {

	public  void OnEndDrag(PointerEventData eventData)
	{
        
        Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.C2L_DRAG_END_EVENT);
    }

}
