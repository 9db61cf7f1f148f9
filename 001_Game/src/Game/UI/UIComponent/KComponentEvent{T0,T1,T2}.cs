/*
 * Concrete subclass of the generic three-argument UnityEvent, adding no members.
 */
using UnityEngine.Events;

namespace Game.UI.UIComponent
{
	public class KComponentEvent<T0, T1, T2> : UnityEvent<T0, T1, T2>
	{
	}
}
