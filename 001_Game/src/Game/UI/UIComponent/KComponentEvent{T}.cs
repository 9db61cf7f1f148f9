/*
 * Concrete subclass of the generic one-argument UnityEvent, adding no members.
 */
using UnityEngine.Events;

namespace Game.UI.UIComponent
{
	public class KComponentEvent<T> : UnityEvent<T>
	{
	}
}
