/*
 * Holds one button state and pushes it to the state-changeable children found at Awake; a change
 * made while inactive is stored and pushed on OnEnable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using LitJson;

namespace Game.UI.UIComponent
{

	[ExecuteInEditMode]
	public class KButtonStateFacade : UIBehaviour, IStateChangeable
	{
		private List<IStateChangeable> _stateChangeableChildren;
		
		private string _currentState;
		
		
		protected override void Awake()
		{
			CreateStateChangeableList();
			Initialize();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateChildrenState();
		}

		private void Initialize()
		{
			// _currentState is still null here, which a StateChangeable child ignores because null
			// is not in its state list.
			UpdateChildrenState();
		}
		
		private void CreateStateChangeableList()
		{
			_stateChangeableChildren = KComponentUtil.GetStateChangeableChildren(gameObject);
		}

		public string State
		{
			get { return _currentState; }
			set
			{
				if (_currentState != value)
				{
					_currentState = value;
					if (IsActive())
					{
						UpdateChildrenState();
					}
				}
			}
		}
		
		private void UpdateChildrenState()
		{
			foreach (var child in _stateChangeableChildren)
			{
				child.State = _currentState;
			}
		}
	}
}
