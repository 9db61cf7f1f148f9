// Part of the stand-in for the Unity engine: UnityEngine.EventSystems (UIBehaviour, EventSystem, pointer event data, handler
// interfaces). EventSystem.Click and EventSystem.Drag are stand-in-only helpers that deliver a player's click or drag (pointer
// down, drag, pointer up) to a UI object.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Camera pressEventCamera => null;
        public List<GameObject> hovered = new List<GameObject>();
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class BaseInputModule : UIBehaviour { }
    public class StandaloneInputModule : BaseInputModule { }
    public class TouchInputModule : BaseInputModule { }

    public class EventSystem : UIBehaviour
    {
        GameObject selected;
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject => Alive(selected) ? selected : null;
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

        protected override void OnEnable() { current = this; }
        protected override void OnDisable() { if (current == this) current = null; }

        // The object itself or its nearest ancestor holding a T, as the event system picks a handler.
        static GameObject HandlerOf<T>(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.GetComponents<T>())
                    if (!(c is Behaviour b) || b.isActiveAndEnabled) return t.gameObject;
            return null;
        }

        // Hands the event to the enabled T handlers of the object that HandlerOf picks.
        static void Send<T>(GameObject go, System.Action<T> send)
        {
            var target = HandlerOf<T>(go);
            if (target != null)
                foreach (var h in target.GetComponents<T>()) if (!(h is Behaviour b) || b.isActiveAndEnabled) send(h);
        }

        static bool PassesFilters(GameObject go, Vector2 position)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var f in t.gameObject.GetComponents<ICanvasRaycastFilter>())
                    if ((!(f is Behaviour b) || b.isActiveAndEnabled) && !f.IsRaycastLocationValid(position, null)) return false;
            return true;
        }

        // Stand-in only: a left click on go at the current mouse position (enter, down, up, click), if go is active
        // and its raycast filters let the point through. Returns whether a click handler received it.
        public static bool Click(GameObject go)
        {
            if (!Alive(go) || !go.activeInHierarchy) return false;
            Vector2 pos = Input.mousePosition;
            if (!PassesFilters(go, pos)) return false;
            var data = Over(go, new PointerEventData(current) { button = PointerEventData.InputButton.Left, position = pos, pressPosition = pos });
            var target = HandlerOf<IPointerClickHandler>(go) ?? HandlerOf<Selectable>(go) ?? go;
            var selectables = target.GetComponents<Selectable>();
            foreach (var s in selectables) s.OnPointerEnter(data);
            Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            foreach (var s in selectables) s.OnPointerDown(data);
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            if (current != null && selectables.Length > 0) current.selected = target;
            foreach (var s in selectables) s.OnPointerUp(data);
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            var handlers = target.GetComponents<IPointerClickHandler>();
            foreach (var h in handlers) if (!(h is Behaviour b) || b.isActiveAndEnabled) h.OnPointerClick(data);
            foreach (var s in selectables) s.OnPointerExit(data);
            Send<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            return handlers.Length > 0;
        }

        // Stand-in only: a left button pressed on go and held (Press), then let go (Release), at the current mouse position.
        public static void Press(GameObject go) => Send<IPointerDownHandler>(go, h => h.OnPointerDown(LeftButton()));
        public static void Release(GameObject go) => Send<IPointerUpHandler>(go, h => h.OnPointerUp(Over(go, LeftButton())));

        // The pointer is over go and each of its parents.
        static PointerEventData Over(GameObject go, PointerEventData data)
        {
            for (var t = go.transform; t != null; t = t.parent) data.hovered.Add(t.gameObject);
            return data;
        }

        static PointerEventData LeftButton() =>
            new PointerEventData(current) { button = PointerEventData.InputButton.Left, position = Input.mousePosition, pressPosition = Input.mousePosition };

        // Stand-in only: a left-button drag on go from one screen point to another, in the given number of steps.
        public static void Drag(GameObject go, Vector2 from, Vector2 to, int steps = 1)
        {
            if (!Alive(go) || !go.activeInHierarchy) return;
            var data = new PointerEventData(current) { button = PointerEventData.InputButton.Left, position = from, pressPosition = from };
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            var begin = HandlerOf<IBeginDragHandler>(go);
            if (begin != null) foreach (var h in begin.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            var drag = HandlerOf<IDragHandler>(go);
            for (int i = 1; i <= steps; i++)
            {
                data.position = Vector2.Lerp(from, to, (float)i / steps);
                if (drag != null) foreach (var h in drag.GetComponents<IDragHandler>()) h.OnDrag(data);
            }
            var end = HandlerOf<IEndDragHandler>(go);
            if (end != null) foreach (var h in end.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
        }
    }
}
