/*
 * A Toggle whose direct children show pointer states and whose "checkmark" child is active only
 * while the toggle is on. Pointer handlers turn press, release, enter and exit into state strings
 * pushed to IStateChangeable children. Every value change re-syncs the checkmark's active flag.
 * Index is a per-toggle number that nothing in this class sets.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Game.UI.UIComponent
{
    public class KToggle : Toggle, IKContainer
    {
        public const string CHILD_CHECKMARK = "checkmark";

		public int Index {get; set;}
		
		private string _currentState;
		
        private List<IStateChangeable> _stateChangeableChildren;
		
        private GameObject _checkmarkGo;

        protected override void Awake()
        {
            // CreateChildren must run first: Initialize uses both the child list and the checkmark
            // object.
            CreateChildren();
            Initialize();
            AddEventListener();
        }

        private void CreateChildren()
        {
            this._stateChangeableChildren = GetStateChangeableChildren();
			this._checkmarkGo = GetChild(CHILD_CHECKMARK);
        }

        private void AddEventListener()
        {
            this.onValueChanged.AddListener(OnValueChanged);
        }

        private void Initialize()
        {
            // Both built-in transitions are off; ToggleCheckmark shows or hides the checkmark
            // directly.
            this.transition = Transition.None;
            this.toggleTransition = Toggle.ToggleTransition.None;

            SetState("normal");
            // Match the checkmark to the serialized isOn before any value change fires.
            ToggleCheckmark();
        }

        /// <summary>
        /// These overrides do not call the base handlers, so the visual reaction to press, release,
        /// enter and exit comes only from SetState.
        /// </summary>
        public override void OnPointerDown(PointerEventData evtData)
        {
			SetState("down");
		}
        public override void OnPointerUp(PointerEventData evtData)
		{
			SetState(evtData.hovered.Contains(gameObject) ? "over" : "normal");
		}
		
        public override void OnPointerEnter(PointerEventData evtData)
		{
			SetState("over");
		}
        public override void OnPointerExit(PointerEventData evtData)
		{
			SetState("normal");
		}

        public override void OnPointerClick(PointerEventData evtData)
        {
            // The base click flips isOn and fires onValueChanged, so the checkmark is already
            // active when isOn is read below.
            base.OnPointerClick(evtData);
            if(this.isOn)
            {
                // Checkmark children are looked up on every click and set to "over", matching the
                // pointer that is still over the toggle.
                var stateChangeableChildren = KComponentUtil.GetStateChangeableChildren(this._checkmarkGo);
                foreach (var child in stateChangeableChildren)
				{
					child.State = "over";
				}
            }
        }

		private void SetState(string state)
		{
			// _currentState starts null, so the first call always reaches the children; repeats
			// are skipped.
			if (this._currentState == state) return;
			this._currentState = state;
			
			foreach (var child in this._stateChangeableChildren)
			{
				child.State = this._currentState;
			}
		}

        private void OnValueChanged(bool isOn)
        {
            ToggleCheckmark();
        }

        private void ToggleCheckmark()
        {
            this._checkmarkGo.SetActive(this.isOn);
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
