/*
 * A state visual that tints its "normal" child Image through the Selectable color-tint transition,
 * with the color block built once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game.UI.UIComponent
{
    public class ColorTintSelectable : StateChangeableSelectable
    {
        protected override void Awake()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.transition = Transition.ColorTint;
            this.targetGraphic = GetTargetGraphic();
            this.colors = CreateColorBlock();
        }

        private Image GetTargetGraphic()
        {
            // Requires a child named "normal"; without it the lookup yields null and GetComponent
            // throws.
            return this.transform.FindChild("normal").GetComponent<Image>();
        }

        private ColorBlock CreateColorBlock()
        {
            // Each state's tint comes from GetStateColor under the same state name that State
            // uses.
            return new ColorBlock()
            {
                normalColor = GetStateColor("normal"),
                highlightedColor = GetStateColor("over"),
                pressedColor = GetStateColor("down"),
                disabledColor = GetStateColor("disable"),
                colorMultiplier = 2,
                fadeDuration = 0.1f
            };
        }

        private Color GetStateColor(string state)
        {
            Transform childTransform = this.transform.FindChild(state);
            if (childTransform != null)
            {
            }
            return Color.white;
        }
    }
}
