/*
 * A Slider whose child visuals follow pointer states in place of the built-in transition. Pointer
 * handlers map press, release, enter and exit to the state strings "down", "over" and "normal" and
 * push them to every direct child implementing IStateChangeable. The slider value is mirrored onto
 * the horizontal scale of the "fillArea/fill" StateImage.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Game.UI.UIComponent
{
    public class KSlider : Slider, IKContainer
    {
		private string _currentState;

        private GameObject _fillGo;
		private StateImage _fillImage;

        private List<IStateChangeable> _stateChangeableChildren;

        protected override void Awake()
        {
            // Order matters: Initialize calls SetState, which iterates the child list that
            // CreateChildren builds.
            this.CreateChildren();
            this.Initialize();
            this.AddEventListener();
        }

		private void Initialize()
		{
			// The built-in transition is off, so only the child visuals react.
			this.transition = Transition.None;
            SetState("normal");
		}

		private void CreateChildren()
        {
            this._fillGo = GetChild("fillArea/fill");
			this._fillImage = _fillGo.GetComponent<StateImage>();

			this._stateChangeableChildren = GetStateChangeableChildren();
        }

		private void AddEventListener()
		{
			this.onValueChanged.AddListener(OnSliderValueChange);
		}

		private void OnSliderValueChange(float value)
		{
			// The fill scale is the raw slider value, so 0.4 shows a fill at 40% width only while
			// the slider range is 0..1.
			this._fillImage.ScaleX = value;
		}

		public override void OnPointerDown(PointerEventData evtData)
		{
			SetState("down");
			base.OnPointerDown(evtData);
		}
		public override void OnPointerUp(PointerEventData evtData)
		{
			// After release the state follows whether the pointer is still over the control.
			SetState(evtData.hovered.Contains(gameObject) ? "over" : "normal");
			base.OnPointerUp(evtData);
		}

		public override void OnPointerEnter(PointerEventData evtData)
		{
			SetState("over");
			base.OnPointerEnter(evtData);
		}
		public override void OnPointerExit(PointerEventData evtData)
		{
			SetState("normal");
			base.OnPointerExit(evtData);
		}

		
		private void SetState(string state)
		{
			// _currentState starts null, so the first call always reaches the children; repeats of
			// the same state are skipped.
			if (state == this._currentState) return;
			this._currentState = state;
			
			foreach (var child in this._stateChangeableChildren)
			{
				child.State = this._currentState;
			}
		}
		
		public GameObject GetChild(string childPath)
		{
			return KComponentUtil.GetChild(this.gameObject, childPath);
		}
		
        public T GetChildComponent<T>(string childPath) where T : Component
        {
            return this.GetChild(childPath).GetComponent<T>();
        }

        public T AddChildComponent<T>(string childPath) where T : Component
        {
            return this.GetChild(childPath).AddComponent<T>();
        }

        public List<IStateChangeable> GetStateChangeableChildren()
        {
            return KComponentUtil.GetStateChangeableChildren(this.gameObject);
        }
    }
}
