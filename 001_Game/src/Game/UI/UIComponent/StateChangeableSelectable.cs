/*
 * A base for child visuals that a parent control drives by name. Setting State to "normal",
 * "over", "down" or "disable" plays the matching Selectable transition. The raycast filter keeps
 * these visuals from taking pointer hits themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game.UI.UIComponent
{
    public abstract class StateChangeableSelectable : Selectable, IStateChangeable, ICanvasRaycastFilter
    {
        private string _state;

        public string State
        {
            get { return _state; }
            set
            {
                // Only a change triggers a transition, and a transition started here is never
                // instant.
                if (value != _state)
                {
                    this._state = value;
                    ChangeState(this._state, false);
                }
            }
        }

        public void ChangeState(string state, bool instant)
        {
            // A string matching no case leaves the visual unchanged.
            switch (state)
            {
                case "normal":
                    DoStateTransition(SelectionState.Normal, instant);
                    break;
                case "over":
                    DoStateTransition(SelectionState.Highlighted, instant);
                    break;
                case "down":
                    DoStateTransition(SelectionState.Pressed, instant);
                    break;
                case "disable":
                    DoStateTransition(SelectionState.Disabled, instant);
                    break;
            }
        }

        public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            //如果返回FALSE，那么OnPointerEnter,OnPointerDown等等，都没有反应，表示没命中
            return false;
        }
    }
}
