/*
 * Collects the pointer and drag events of one UI object and hands them to the listeners registered
 * for each UGUIEventType. The static AddListener / AddSingleListener / AddListenerPointer put the
 * handler on the target object (or reuse the one already there, UGUIEventHandler included) and
 * register the callback: AddListener adds to the ones already registered for that event, while
 * AddSingleListener replaces them. A click that reaches a listener also calls onClickSound with the
 * object and the sound id given at registration (null for the default sound). EU_LONGPRESS fires
 * once when the pointer stays down LONG_PRESS_TIME seconds without leaving the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UGUIExtend;

public class UGUIEventHandlerBase : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
    IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void BaseEvtCallBackFunc(GameObject target, BaseEventData eventData);
    public delegate void PointerEvetCallBackFunc(GameObject target, PointerEventData eventData);
    public delegate void ClickSoundFunc(GameObject target, string soundId);

    public const float LONG_PRESS_TIME = 0.5f;

    /// <summary>Plays the click sound; SoundUtils.Init sets it.</summary>
    public static ClickSoundFunc onClickSound;

    public event PointerEvetCallBackFunc onPointerEnter;

    private Dictionary<UGUIEventType, BaseEvtCallBackFunc> m_dicListeners = new Dictionary<UGUIEventType, BaseEvtCallBackFunc>();
    private Dictionary<UGUIEventType, string> m_dicSounds = new Dictionary<UGUIEventType, string>();

    private bool m_bPressing = false;
    private float m_fPressTime = 0.0f;
    private PointerEventData m_kPressData;

    public static void AddListener(GameObject target, UGUIEventType type, BaseEvtCallBackFunc func, string soundId = null)
    {
        if (target == null || func == null)
            return;
        GetHandler(target).Register(type, func, soundId, false);
    }

    public static void AddSingleListener(GameObject target, UGUIEventType type, BaseEvtCallBackFunc func, string soundId = null)
    {
        if (target == null || func == null)
            return;
        GetHandler(target).Register(type, func, soundId, true);
    }

    public static void AddListenerPointer(GameObject target, UGUIEventType type, PointerEvetCallBackFunc func, string soundId = null)
    {
        if (target == null || func == null)
            return;
        GetHandler(target).Register(type, (go, data) => func(go, data as PointerEventData), soundId, false);
    }

    private static UGUIEventHandlerBase GetHandler(GameObject target)
    {
        UGUIEventHandlerBase handler = target.GetComponent<UGUIEventHandlerBase>();
        if (handler == null)
            handler = target.AddComponent<UGUIEventHandlerBase>();
        return handler;
    }

    private void Register(UGUIEventType type, BaseEvtCallBackFunc func, string soundId, bool single)
    {
        BaseEvtCallBackFunc old;
        if (!single && m_dicListeners.TryGetValue(type, out old))
            m_dicListeners[type] = old + func;
        else
            m_dicListeners[type] = func;
        m_dicSounds[type] = soundId;
    }

    private void Fire(UGUIEventType type, BaseEventData eventData)
    {
        BaseEvtCallBackFunc func;
        if (m_dicListeners.TryGetValue(type, out func) && func != null)
            func(gameObject, eventData);
    }

    void Update()
    {
        if (m_bPressing && Time.time - m_fPressTime >= LONG_PRESS_TIME)
        {
            m_bPressing = false;
            Fire(UGUIEventType.EU_LONGPRESS, m_kPressData);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_dicListeners.ContainsKey(UGUIEventType.EU_POINTERCLICK) && onClickSound != null)
            onClickSound(gameObject, m_dicSounds[UGUIEventType.EU_POINTERCLICK]);
        Fire(UGUIEventType.EU_POINTERCLICK, eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_bPressing = true;
        m_fPressTime = Time.time;
        m_kPressData = eventData;
        Fire(UGUIEventType.EU_POINTERDOWN, eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_bPressing = false;
        Fire(UGUIEventType.EU_POINTERUP, eventData);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onPointerEnter != null)
            onPointerEnter(gameObject, eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        m_bPressing = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Fire(UGUIEventType.EU_BEGINDRAG, eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Fire(UGUIEventType.EU_DRAG, eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Fire(UGUIEventType.EU_ENDDRAG, eventData);
    }
}
