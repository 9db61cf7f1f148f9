/*
 * Base for visuals with one child object per state. Child names form the state list, only the
 * child for the current state is active, and scale is applied to that child. Awake builds the
 * list, chooses "normal" if present or else the first child, and enables raycast hits. Requests
 * for a state that is not a child name are ignored, leaving the current state unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using LitJson;


namespace Game.UI.UIComponent
{
	[ExecuteInEditMode]
	public abstract class StateChangeable : UIBehaviour, IStateChangeable, IRaycastable, ICanvasRaycastFilter
	{
		private static string NORMAL = "normal";


		
		public string[] stateList;
		public string defaultState;
		
		
		//缩放
		protected float _scaleX = 1;
		protected float _scaleY = 1;


		protected string _currentState;


		protected override void Awake()
		{
			InitStateList();
			State = defaultState;
			
			Raycast = true;
		}


		private void InitStateList()
		{
			int childCount = gameObject.transform.childCount;
			stateList = new string[childCount];
			for (int i = 0; i < childCount; i++)
			{
				GameObject child = gameObject.transform.GetChild(i).gameObject;
				stateList[i] = child.name;
			}
			
			// Needs at least one child; with none, stateList[0] throws. Any inspector value of
			// defaultState is overwritten here.
			defaultState = System.Array.IndexOf(stateList, NORMAL) != -1 ? NORMAL : stateList[0];
		}

		public string State
		{
			get { return _currentState; }

			set
			{
				if (ChangeState(value))
				{
					_currentState = value;
				}
			}
		}
		#region IstateChangeable
		
		//是否接收鼠标检测
		private bool _raycast = false;

		/// <summary>
		/// Starts false until Awake; while it is false, IsRaycastLocationValid makes canvas
		/// raycasts pass through this object.
		/// </summary>
		public bool Raycast
		{
			get { return _raycast; }
			set { _raycast = value; }
		}


		public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
		{
			return Raycast;
		}

		#endregion
		
		public bool ContainsState(string state)
		{
			return System.Array.IndexOf(stateList, state) == -1 ? false : true;
		}

		private bool ChangeState(string state)
		{
			if (ContainsState(state))
			{
				HideAllStateGameObject();
				ShowStateGameObject(state);
				// The current state must be set before rescaling, since UpdateScale looks up the
				// current state's child.
				_currentState = state;
				UndateCurrentStateGameObject();

				return true;
			}
			else
				return false;
		}
		
		
		private void HideAllStateGameObject()
		{
			for (int i = 0; i < stateList.Length; i++)
			{
				GetStateGameObject(stateList[i]).SetActive(false);
			}
		}

		private void ShowStateGameObject(string state)
		{
			GetStateGameObject(state).SetActive(true);
		}

		protected GameObject GetStateGameObject(string name)
		{
			return KComponentUtil.GetChild(gameObject, name);
		}


		//缩放
		public virtual float ScaleX
		{
			get { return _scaleX; }
			set
			{
				if (value != _scaleX)
				{
					_scaleX = value;
					UndateCurrentStateGameObject();
				}
			}
		}

		public virtual float ScaleY
		{
			get { return _scaleY; }
			set
			{
				if (value != _scaleY)
				{
					_scaleY = value;
					UndateCurrentStateGameObject();
				}
			}
		}
		
		public void SetScale(float scaleX, float scaleY)
		{
			if (scaleX != _scaleX || scaleY != _scaleY)
			{
				_scaleX = scaleX;
				_scaleY = scaleY;
				UndateCurrentStateGameObject();
			}
		}

		protected void UndateCurrentStateGameObject()
		{
			UpdateScale();
		}


		protected virtual void UpdateScale()
		{
			// Only the current state's child is scaled; the others keep their old scale until
			// selected, when ChangeState reapplies it.
			RectTransform transform = GetStateGameObject(_currentState).GetComponent<RectTransform>();
			transform.localScale = new Vector3(_scaleX, _scaleY, 1);
		}
	}
}
