/*
 * Scrollbar that switches state-named child visuals on hover and press and stretches the handle's
 * StateImage to reflect the scrollbar size. Awake caches "handleArea/handle", "handleArea" and the
 * state-changeable children, resets value and size to zero, then lets subclasses pick a direction.
 * Size changes are found by polling in Update against the last recorded size.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

using LitJson;

namespace Game.UI.UIComponent
{
	public abstract class KScrollbar : Scrollbar, IKContainer
	{
		private string _currentState;


		private GameObject _handleGo;
		private GameObject _handleAreaGo;

		
		private List<IStateChangeable> _stateChangeableChildren;

		private float _recordSize;
		
		protected override void Awake()
		{	
			CreateChildren();
			
			Initialize();
			
			SetDirection();
		}


		private void Initialize()
		{
			transition = Transition.None;
			
			SetState(KButtonState.NORMAL);

			value = 0;
			size = 0;

			// At size 0 the computed scale is 1 on either axis, so running before SetDirection
			// gives the same result.
			UpdateHandleSize();
			
			_recordSize = size;
		}


		protected virtual void SetDirection()
		{
			direction = Direction.LeftToRight;
		}


		private void CreateChildren()
		{
            _handleGo = GetChild("handleArea/handle");
            _handleAreaGo = GetChild("handleArea");
			_stateChangeableChildren = GetStateChangeableChildren();
		}


		private void AddEventListener()
		{
			this.onValueChanged.AddListener(OnScrollValueChanged);
		}


		private void OnScrollValueChanged(float value)
		{
			UpdateHandleSize();
		}
		
		#region DefaultEventHandle
		public override void OnPointerDown(PointerEventData evtData)
		{
			SetState(KButtonState.DOWN);
			
			base.OnPointerDown(evtData);
		}
		
		public override void OnPointerUp(PointerEventData evtData)
		{
			// Release shows the over look only if the pointer is still over this scrollbar.
			SetState(evtData.hovered.Contains(gameObject) ? KButtonState.OVER : KButtonState.NORMAL);
			
			base.OnPointerUp(evtData);
		}
		
		public override void OnPointerEnter(PointerEventData evtData)
		{
			SetState(KButtonState.OVER);
			
			base.OnPointerEnter(evtData);
		}
		
		public override void OnPointerExit(PointerEventData evtData)
		{
			SetState(KButtonState.NORMAL);
			
			base.OnPointerExit(evtData);
		}
		#endregion
		
		private void SetState(string state)
		{
			// Repeated states are skipped; unlike KButton, there is no interactable check.
			if (state == _currentState)
				return;
			
			_currentState = state;
			
			// fill, handle, bg, transitionIcon
			foreach (IStateChangeable child in _stateChangeableChildren)
			{
				child.State = state;
			}
			
		}


		protected virtual void UpdateHandleSize()
		{
			// Resizing is skipped when the handle has no StateImage.
			StateImage stateImage = _handleGo.GetComponent<StateImage>();
			if (stateImage != null)
			{
				RectTransform handleAreaTransform = _handleAreaGo.GetComponent<RectTransform>();
				RectTransform handleTransform = _handleGo.GetComponent<RectTransform>();
				
				// Horizontal directions scale X; both vertical directions scale Y.
				if (direction == Direction.LeftToRight || direction == Direction.RightToLeft)
				{
					// The handle grows by size times the area's extent: width 20 in an area 180
					// wide at size 0.5 gives (90 + 20) / 20 = 5.5.
					float originalWidth = handleTransform.sizeDelta.x;
					float width = handleAreaTransform.sizeDelta.x * size + originalWidth;
					stateImage.ScaleX = width / originalWidth;
				}
				else
				{
					float originalHeight = handleTransform.sizeDelta.y;
					float height = handleAreaTransform.sizeDelta.y * size + originalHeight;
					stateImage.ScaleY = height / originalHeight;
				}
			}
		}


		protected void Update()
		{
			// Size is compared every frame, and the handle is resized only when the size differs.
			if (_recordSize != size)
			{
				_recordSize = size;
				UpdateHandleSize();
			}
		}
		
		#region IKContainerBehaviour
		
		public GameObject GetChild(string childPath)
		{
			return KComponentUtil.GetChild(gameObject, childPath);
		}
		
		public T GetChildComponent<T>(string childPath) where T : Component
		{
			return GetChild(childPath).GetComponent<T>();
		}
		
		public T AddChildComponent<T>(string childPath) where T : Component
		{
			return GetChild(childPath).AddComponent<T>();
		}

		public List<IStateChangeable> GetStateChangeableChildren()
		{
			return KComponentUtil.GetStateChangeableChildren(gameObject);
		}
		#endregion
	}
}
