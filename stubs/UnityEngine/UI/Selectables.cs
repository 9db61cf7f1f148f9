// Part of the stand-in for the Unity engine: uGUI selectables (Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar,
// InputField) and ScrollRect. They hold their values and fire their events as Unity's do.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        internal static ColorBlock Default => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
        };
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        bool interactableV = true, pointerInside, pointerDown;
        public ColorBlock colors { get; set; } = ColorBlock.Default;
        public Transition transition { get; set; } = Transition.ColorTint;
        public Graphic targetGraphic { get; set; }

        public bool interactable
        {
            get => interactableV;
            // Unity's setter also clears the event system's selection when this object is selected
            // and becomes non-interactable. This stub does not.
            set { if (interactableV == value) return; interactableV = value; DoStateTransition(currentSelectionState, false); }
        }
        /// <summary>
        /// Only the own flag counts here. Unity also returns false when a parent CanvasGroup blocks
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable() => interactableV;

        protected SelectionState currentSelectionState
            => !IsInteractable() ? SelectionState.Disabled : pointerDown ? SelectionState.Pressed : pointerInside ? SelectionState.Highlighted : SelectionState.Normal;

        // Colour tint is applied at once to the target graphic.
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            // Sprite swap and animation transitions do nothing here, whereas Unity swaps the
            // target image's sprite or sets an animator trigger.
            if (transition != Transition.ColorTint || targetGraphic == null) return;
            var c = colors;
            var tint = state == SelectionState.Disabled ? c.disabledColor : state == SelectionState.Pressed ? c.pressedColor
                : state == SelectionState.Highlighted ? c.highlightedColor : c.normalColor;
            targetGraphic.canvasColor = tint * c.colorMultiplier;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
            pointerDown = true;
            DoStateTransition(currentSelectionState, false);
        }
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            pointerDown = false;
            DoStateTransition(currentSelectionState, false);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { pointerInside = true; DoStateTransition(currentSelectionState, false); }
        public virtual void OnPointerExit(PointerEventData eventData) { pointerInside = false; DoStateTransition(currentSelectionState, false); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public enum ToggleTransition { None, Fade }
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        ToggleGroup groupV;
        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get => groupV;
            set
            {
                groupV?.UnregisterToggle(this);
                if (value != null && IsActive()) value.RegisterToggle(this);
                groupV = value;
                if (groupV != null && on && IsActive()) groupV.NotifyToggleOn(this);
            }
        }

        public bool isOn
        {
            get => on;
            set
            {
                bool before = on;
                on = value;
                if (groupV != null && IsActive() && (on || !groupV.AnyTogglesOn() && !groupV.allowSwitchOff))
                {
                    on = true;
                    groupV.NotifyToggleOn(this);
                }
                if (before != on) onValueChanged.Invoke(on);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
        }

        protected override void OnEnable() { base.OnEnable(); groupV?.RegisterToggle(this); }
        protected override void OnDisable() { groupV?.UnregisterToggle(this); base.OnDisable(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) => toggles.Remove(toggle);
        internal bool AnyTogglesOn() => toggles.Exists(t => t.isOn);
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in toggles.ToArray()) if (t != toggle) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float min, max = 1f, v;
        RectTransform fill;
        // A slider read from an outline has no saved fill reference: it takes the child a default uGUI slider keeps it in.
        public RectTransform fillRect { get => fill ?? (fill = transform.Find("Fill Area/Fill") as RectTransform); set => fill = value; }
        public RectTransform handleRect { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get => min; set { min = value; this.value = v; } }
        public float maxValue { get => max; set { max = value; this.value = v; } }
        public float value
        {
            get => v;
            set
            {
                // Unity also moves the fill and handle rects to match the new value. Here the
                // rects stay where they are.
                float nv = Mathf.Clamp(value, min, max);
                if (nv == v) return;
                v = nv;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        float v, sizeV = 0.2f;
        public Direction direction { get; set; }
        public RectTransform handleRect { get; set; }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float size { get => sizeV; set => sizeV = Mathf.Clamp01(value); }
        public float value
        {
            get => v;
            // Unity moves the handle rect to match; this stub leaves it as is.
            set { float nv = Mathf.Clamp01(value); if (nv == v) return; v = nv; onValueChanged.Invoke(v); }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string content = "";
        int limit;
        public Text textComponent { get; set; }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChange { get; set; } = new OnChangeEvent();
        public int characterLimit { get => limit; set { limit = Math.Max(0, value); text = content; } }
        public string text
        {
            get => content;
            set
            {
                // Unity's setter also strips newlines in single-line mode and filters characters
                // by content type. Here only the character limit is applied.
                string nv = value ?? "";
                if (limit > 0 && nv.Length > limit) nv = nv.Substring(0, limit);
                if (textComponent != null) textComponent.text = nv;
                if (nv == content) return;
                content = nv;
                onValueChange.Invoke(content);
            }
        }
    }

    // Dragging moves the content with the pointer along the enabled axes; the normalised position is measured from the
    // content's rect against this object's rect, as Unity's is.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 pointerStart, contentStart;
        bool dragging;
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        RectTransform View => (RectTransform)transform;

        float Normalized(int axis)
        {
            if (content == null) return 0f;
            Rect view = View.rect, c = content.rect;
            Vector3 lp = content.localPosition;
            float viewMin = axis == 0 ? view.x : view.y, viewSize = axis == 0 ? view.width : view.height;
            float cMin = (axis == 0 ? c.x + lp.x : c.y + lp.y), cSize = axis == 0 ? c.width : c.height;
            float hidden = cSize - viewSize;
            if (hidden <= 0f) return viewMin > cMin ? 1f : 0f;
            return (viewMin - cMin) / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            if (content == null) return;
            Rect view = View.rect, c = content.rect;
            float hidden = (axis == 0 ? c.width - view.width : c.height - view.height);
            float viewMin = axis == 0 ? view.x : view.y;
            Vector3 lp = content.localPosition;
            float cMin = axis == 0 ? c.x + lp.x : c.y + lp.y;
            float shift = (viewMin - value * hidden) - cMin;
            if (Mathf.Abs(shift) < 0.001f) return;
            if (axis == 0) lp.x += shift; else lp.y += shift;
            content.localPosition = lp;
            Changed();
        }

        /// <summary>
        /// This stub updates scrollbars and fires onValueChanged at once, on each move. Unity's
        /// ScrollRect does both in LateUpdate when the position has changed.
        /// </summary>
        void Changed()
        {
            var n = new Vector2(Normalized(0), Normalized(1));
            if (horizontalScrollbar != null) horizontalScrollbar.value = n.x;
            if (verticalScrollbar != null) verticalScrollbar.value = n.y;
            onValueChanged.Invoke(n);
        }

        public float verticalNormalizedPosition { get => Normalized(1); set => SetNormalized(value, 1); }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            pointerStart = eventData.position;
            contentStart = content.anchoredPosition;
            dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            // Content follows the raw pointer delta with no movement type. Unity clamps the
            // content or pulls it back elastically, and keeps it moving by inertia after release.
            Vector2 p = contentStart + (eventData.position - pointerStart);
            if (!horizontal) p.x = content.anchoredPosition.x;
            if (!vertical) p.y = content.anchoredPosition.y;
            if (p == content.anchoredPosition) return;
            content.anchoredPosition = p;
            Changed();
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) dragging = false;
        }
    }
}
