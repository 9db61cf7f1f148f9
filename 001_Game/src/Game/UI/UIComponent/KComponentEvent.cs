/*
 * Named, parameterless UnityEvent subclass for component events, adding no members.
 */
using UnityEngine.Events;

namespace Game.UI.UIComponent
{
	public class KComponentEvent : UnityEvent
	{
		
	}
}
