/*
 * Concrete subclass of the generic four-argument UnityEvent, adding no members.
 */
using UnityEngine.Events;

namespace Game.UI.UIComponent
{
	public class KComponentEvent<T0, T1, T2, T3> : UnityEvent<T0, T1, T2, T3>
	{
	}
}
