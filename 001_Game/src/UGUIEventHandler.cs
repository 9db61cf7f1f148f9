/*
 * Adapts UGUI component events to callbacks supplied either as C# delegates or as Lua functions.
 * Each method checks the target for null, then registers an anonymous delegate that captures the
 * target and the callback and forwards the event data when the event fires. The GameObject-based
 * methods wrap the Lua function in a delegate type from UGUIEventHandlerBase and hand registration
 * to that base class, so the event type passed there decides which UGUI event triggers the call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LuaInterface;

/// <summary>
/// UGUI事件类，把所有UGUI组件常见的事件都集中起来写，方便复用
/// </summary>
public class UGUIEventHandler : UGUIEventHandlerBase
{
    /// <summary>
    /// The callback receives the GameObject of the clicked Button, not the Button component.
    /// </summary>
    public delegate void ButtonEvetCallBackFunc(GameObject target);
    //C#回调都在这个方法中执行！
    //最简单的方式就是当Button被点击时，委托给一个方法，如果有更多要求，比如获取到参数等等，再做处理
    public static void AddButtonListenerForCSharp(Button target, ButtonEvetCallBackFunc func)
    {
        // A null button registers nothing; func is checked only at click time, so a null func is
        // stored and simply skipped on each click.
        if (target != null)
            target.onClick.AddListener(delegate ()
            {
                if (func != null)
                    func(target.gameObject);
            });
    }

    /// <summary>
    /// 为Toggle添加监听器,这个监听器会为Lua提供对应的Toggle
    /// 之所以加这个，是因为Lua中通过GetComponent方法拿到的toggle是一个GameObject，
    /// 并不卡要求的类型为Toggle，再Lambda表达式中无法再通过GetComponent方法获取
    /// </summary>
    public static void AddToggleListener(Toggle target, LuaFunction luaFunc)
    {
        if (target != null)
            target.onValueChanged.AddListener(delegate (bool value)
            {
                // Lua is called only when the toggle turns on, so turning it off, for example when
                // a toggle group switches to another member, produces no call; the Toggle itself
                // is passed, giving Lua the typed component.
                if (luaFunc != null && value)
                    luaFunc.Call(target);
            });
    }

    public delegate void ToggleEvetCallBackFunc(GameObject target);
    /// <summary>
    /// 为Toggle添加监听器,值改变时把Toggle所在的GameObject传给C#回调
    /// </summary>
    public static void AddToggleListenerForC(Toggle target, ToggleEvetCallBackFunc func)
    {
        if (target != null)
            target.onValueChanged.AddListener(delegate (bool value)
            {
                // Fires on every value change, on and off alike, and passes the GameObject rather
                // than the Toggle.
                func(target.gameObject);
            });
    }

    /// <summary>
    /// 由于直接调用Unity原生的ScrollRect组件添加监听器会引起Bug,此方法暂不添加监听器
    /// </summary>
    public static void AddScrollRectListener(ScrollRect target, LuaFunction luaFunc)
    {
    }

    /// <summary>
    /// 为InputField添加改变监听器
    /// </summary>
    public static void AddInputFieldListener(InputField target, LuaFunction luaFunc)
    {
        if (target != null)
            target.onValueChange.AddListener(delegate (string value)
            {
                if (luaFunc != null)
                {
                    // Lua receives the field's new text on each edit.
                    luaFunc.Call(value);
                }
            });
    }
    /// <summary>
    /// 添加监听UGUI组件的方法
    /// </summary>
    public static void AddListener(GameObject target, UGUIExtend.UGUIEventType type, LuaFunction luaFunc)
    {
        UGUIEventHandlerBase.BaseEvtCallBackFunc func = delegate (GameObject o, BaseEventData eventData)
        {
            if (luaFunc != null)
            {
                // Lua gets the source GameObject and the BaseEventData as two arguments.
                luaFunc.Call(o, eventData);
            }
        };
        // The fourth argument is null here, whereas AddSingleListener forwards soundId in the same
        // position.
        UGUIEventHandlerBase.AddListener(target, type, func, null);
    }

    /// <summary>
    /// 添加监听UGUI组件的方法
    /// </summary>
    public static void AddListenerPointer(GameObject target, UGUIExtend.UGUIEventType type, LuaFunction luaFunc)
    {
        UGUIEventHandlerBase.PointerEvetCallBackFunc func = delegate (GameObject o, PointerEventData eventData)
        {
            if (luaFunc != null)
            {
                luaFunc.Call(o, eventData);
            }
        };
        UGUIEventHandlerBase.AddListenerPointer(target, type, func, null);
    }

    /// <summary>
    /// 添加监听UGUI组件的方法
    /// </summary>
    public static void AddSingleListener(GameObject target, UGUIExtend.UGUIEventType type, LuaFunction luaFunc, string soundId = null)
    {
        UGUIEventHandlerBase.BaseEvtCallBackFunc func = delegate (GameObject o, BaseEventData eventData)
        {
            if (luaFunc != null)
            {
                luaFunc.Call(o, eventData);
            }
        };
        // soundId defaults to null, in which case this call passes the same fourth argument as
        // AddListener.
        UGUIEventHandlerBase.AddSingleListener(target, type, func, soundId);
    }
}
