/*
 * Typed access to the T graphic on the current state's child or on a named state's child.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Game.UI.UIComponent
{
	public class StateChangeable<T> : StateChangeable where T : MaskableGraphic
	{
		public T GetCurrentStateUIComponent()
		{
			return GetStateGameObject(_currentState).GetComponent<T>();
		}

		public T GetStateUIComponent(string stateName)
		{
			return GetStateGameObject(stateName).GetComponent<T>();
		}
	}
}
