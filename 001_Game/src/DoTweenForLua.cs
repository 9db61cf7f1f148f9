/*
 * Wraps DOTween calls on Unity transforms in static methods for Lua callers, adding fixed or
 * shared eases, time-scale-independent updating and completion calls back into Lua functions. Two
 * pieces of static state link the calls: SetEase stores an ease in m_easeType for the later
 * ease-aware methods, and most tween-creating methods keep their tween in m_tween so SetUpdate and
 * SetCompleteCallBack can adjust it afterwards. A Lua caller therefore sets the ease, starts a
 * tween, then adjusts it before starting the next one. Three delegate fields hold wrapped Lua
 * callbacks until Reset clears them.
 */
using UnityEngine;
using DG.Tweening;
using Engine;
using Mono.Xml;
using System.Security;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using LuaInterface;
#pragma warning disable 0618


public class DoTweenForLua
{
    /// <summary>
    /// Shared ease read only by DOLocalMoveXForLua, DoLocalMoveYForLua, DOScaleByType and
    /// DOScaleWithTypeForLua; it starts as Linear and keeps whatever SetEase last chose for every
    /// later call.
    /// </summary>
    private static DG.Tweening.Ease m_easeType = DG.Tweening.Ease.Linear;
    /// <summary>
    /// Maps an integer code to a DOTween ease and stores it in m_easeType; for example SetEase(6)
    /// makes the next DOScaleWithTypeForLua use OutQuad. Code 0 and any code outside 0..33 both
    /// give Unset.
    /// </summary>
    public static void SetEase(int easeType)
    {
        switch (easeType)
        {
            case 0:
                m_easeType = DG.Tweening.Ease.Unset;
                break;
            case 1:
                m_easeType = DG.Tweening.Ease.Linear;
                break;
            case 2:
                m_easeType = DG.Tweening.Ease.InSine;
                break;
            case 3:
                m_easeType = DG.Tweening.Ease.OutSine;
                break;
            case 4:
                m_easeType = DG.Tweening.Ease.InOutSine;
                break;
            case 5:
                m_easeType = DG.Tweening.Ease.InQuad;
                break;
            case 6:
                m_easeType = DG.Tweening.Ease.OutQuad;
                break;
            case 7:
                m_easeType = DG.Tweening.Ease.InOutQuad;
                break;
            case 8:
                m_easeType = DG.Tweening.Ease.InCubic;
                break;
            case 9:
                m_easeType = DG.Tweening.Ease.OutCubic;
                break;
            case 10:
                m_easeType = DG.Tweening.Ease.InOutCubic;
                break;
            case 11:
                m_easeType = DG.Tweening.Ease.InQuart;
                break;
            case 12:
                m_easeType = DG.Tweening.Ease.OutQuart;
                break;
            case 13:
                m_easeType = DG.Tweening.Ease.InOutQuart;
                break;
            case 14:
                m_easeType = DG.Tweening.Ease.InQuint;
                break;
            case 15:
                m_easeType = DG.Tweening.Ease.OutQuint;
                break;
            case 16:
                m_easeType = DG.Tweening.Ease.InOutQuint;
                break;
            case 17:
                m_easeType = DG.Tweening.Ease.InExpo;
                break;
            case 18:
                m_easeType = DG.Tweening.Ease.OutExpo;
                break;
            case 19:
                m_easeType = DG.Tweening.Ease.InOutExpo;
                break;
            case 20:
                m_easeType = DG.Tweening.Ease.InCirc;
                break;
            case 21:
                m_easeType = DG.Tweening.Ease.OutCirc;
                break;
            case 22:
                m_easeType = DG.Tweening.Ease.InOutCirc;
                break;
            case 23:
                m_easeType = DG.Tweening.Ease.InElastic;
                break;
            case 24:
                m_easeType = DG.Tweening.Ease.OutElastic;
                break;
            case 25:
                m_easeType = DG.Tweening.Ease.InOutElastic;
                break;
            case 26:
                m_easeType = DG.Tweening.Ease.InBack;
                break;
            case 27:
                m_easeType = DG.Tweening.Ease.OutBack;
                break;
            case 28:
                m_easeType = DG.Tweening.Ease.InOutBack;
                break;
            case 29:
                m_easeType = DG.Tweening.Ease.InBounce;
                break;
            case 30:
                m_easeType = DG.Tweening.Ease.OutBounce;
                break;
            case 31:
                m_easeType = DG.Tweening.Ease.InOutBounce;
                break;
            case 32:
                m_easeType = DG.Tweening.Ease.Flash;
                break;
            case 33:
                m_easeType = DG.Tweening.Ease.InFlash;
                break;
            default:
                m_easeType = DG.Tweening.Ease.Unset;
                break;
        }
    }



    /// <summary>
    /// Uses a fixed Linear ease instead of m_easeType; SetUpdate(true) makes the tween ignore
    /// Unity's time scale, so it keeps running while timeScale is 0.
    /// </summary>
    public static Tween DOLocalRotate(Transform rectTrans,Vector3 endValue, float duration)
    {
        m_tween = (rectTrans.DOLocalRotate(endValue, duration));//如果有问题先注释这个，然后 在Lua中先 重载 注册此方法 
        m_tween.SetEase(DG.Tweening.Ease.Linear);
        m_tween.SetUpdate(true);
        return m_tween;
    }

    public static Tween DOMoveX(RectTransform rectTrans, float endValue, float duration)
    {
        m_tween = (rectTrans.DOMoveX(endValue, duration));
        return m_tween;
    }

    public static void Completate(Tween t)
    {
    }

    public static Tween DOLocalMoveX(RectTransform rectTrans, float endValue, float duration)
    {
        m_tween = (rectTrans.DOLocalMoveX(endValue, duration));
        m_tween.SetEase(DG.Tweening.Ease.Linear);
        m_tween.SetUpdate(true);
        return m_tween;
    }

    public static Tween DOLocalMoveXOutBounce(RectTransform rectTrans, float endValue, float duration)
    {
        m_tween = (rectTrans.DOLocalMoveX(endValue, duration));
        m_tween.SetEase(DG.Tweening.Ease.OutBounce);
        m_tween.SetUpdate(true);
        return m_tween;
    }

    /// <summary>
    /// Applies the shared m_easeType and independent update, then on completion calls the Lua
    /// function with param; the closure captures both values as passed, and a null callBack does
    /// nothing.
    /// </summary>
    public static Tween DOLocalMoveXForLua(RectTransform rectTrans, float endValue, float duration, LuaFunction callBack, object param = null)
    {
        m_tween = (rectTrans.DOLocalMoveX(endValue, duration));
        
        m_tween.SetEase(m_easeType);
        m_tween.SetUpdate(true);
        m_tween.OnComplete(delegate()
        {
            if (callBack != null)
            {
                callBack.Call(param);
            }
        });
        return m_tween;
    }


    /// <summary>
    /// Like DOLocalMoveXForLua on the Y axis, but returns nothing and takes duration before the end
    /// value, so Lua callers must pass arguments in that order.
    /// </summary>
    public static void DoLocalMoveYForLua(RectTransform rectTrans,float duration, float endY, LuaFunction callBack, object param = null)
    {
        m_tween = (rectTrans.DOLocalMoveY(endY, duration));
        m_tween.SetEase(m_easeType);
        m_tween.SetUpdate(true);
        m_tween.OnComplete(delegate()
        {
            if (callBack != null)
            {
                callBack.Call(param);
            }
        });
    }

    public static void DOPause(Component targetCP)
    {
        targetCP.DOPause();
    }

    public static void DORestart(Component targetCP)
    {
        targetCP.DORestart(true);
    }

    /// <summary>
    /// Uses the shared m_easeType but no SetUpdate, so unlike DOScaleWithTypeForLua it follows
    /// Unity's time scale unless SetUpdate is called afterwards on m_tween.
    /// </summary>
    public static void DOScaleByType(RectTransform rectTrans, Vector3 endValue, float duration)
    {
        m_tween = (rectTrans.DOScale(endValue, duration));
        m_tween.SetEase(m_easeType);
    }

    public static Tween DOLocalMoveY(RectTransform rectTrans, float endValue, float duration)
    {
        m_tween = (rectTrans.DOLocalMoveY(endValue, duration));
        return m_tween;
    }

    /// <summary>
    /// This method, DOLocalMoveLoop, DOLocalMoveYLoop and DoLocalMoveY do not assign m_tween, so
    /// SetUpdate and SetCompleteCallBack called after them still act on the previous tween.
    /// </summary>
    public static Tweener DOLocalMove(RectTransform rectTrans,float duration, Vector3 targetPos)
    {
        Tweener tween = rectTrans.DOLocalMove(targetPos, duration);
        tween.SetUpdate(true);
        return tween;
    }

    /// <summary>
    /// SetLoops(-1, Yoyo) repeats forever, going to targetPos and back, until the tween is killed,
    /// for example by DOKill on the same transform.
    /// </summary>
    public static Tweener DOLocalMoveLoop(RectTransform rectTrans, float duration, Vector3 targetPos)
    {
        Tweener tween = rectTrans.DOLocalMove(targetPos, duration);
        tween.SetEase(Ease.InSine);
        tween.SetLoops(-1, LoopType.Yoyo);
        tween.SetUpdate(true);
        return tween;
    }

    public static Tweener DOLocalMoveYLoop(RectTransform rectTrans,float duration, float targetPos)
    {
        Tweener tween = rectTrans.DOLocalMoveY(targetPos, duration);
        tween.SetEase(Ease.InSine);
        tween.SetLoops(-1, LoopType.Yoyo);
        tween.SetUpdate(true);
        return tween;
    }

    /// <summary>
    /// Moves with InOutBack easing; compFun is not attached to this tween but wrapped by
    /// WaitLuaCallBack into LuaCallBackFunc, replacing any callback stored there before.
    /// </summary>
    public static void DoLocalMoveY(RectTransform rectTrans,float duration, float endY, LuaFunction compFun)
    {
        Tweener t = rectTrans.DOLocalMoveY(endY, duration);
        t.SetUpdate(true);
        t.SetEase(Ease.InOutBack);
        WaitLuaCallBack(compFun);
        
    }

    /// <summary>
    /// DOTween.Clear(false) kills every tween DOTween holds, not only those started here, and
    /// clears its pools without destroying DOTween itself.
    /// </summary>
    public static void ClearTween()
    {
        DOTween.Clear(false);
    }

    /// <summary>
    /// Passing false kills this transform's tweens without jumping them to their end values, so
    /// their completion callbacks do not run.
    /// </summary>
    public static void DOKill(RectTransform rectTrans)
    {
        rectTrans.DOKill(false);
    }

    public static void Restart(Tween tween)
    {
        tween.Restart(true);
    }

    /// <summary>
    /// Parameterless delegate type for the three static callback slots below; each slot holds one
    /// wrapped Lua function, a later assignment replaces the earlier one, and Reset sets all three
    /// to null.
    /// </summary>
    public delegate void CALL_BACK();
    public static CALL_BACK tmpConfirmCallback;
    public static CALL_BACK LuaCallBackFunc;
    public static CALL_BACK LuaScaleCallBackFunc;
    public static void DOScale(RectTransform rectTrans, Vector3 endValue, float duration)
    {
        m_tween = (rectTrans.DOScale(endValue, duration));
    }

    /// <summary>
    /// Calls the Lua function with no arguments on completion, whereas DOScaleForLua passes param;
    /// neither sets an ease or SetUpdate, so DOTween defaults apply.
    /// </summary>
    public static void DOScale(RectTransform rectTrans, Vector3 endValue, float duration, LuaFunction callback)
    {
        m_tween = (rectTrans.DOScale(endValue, duration));
        m_tween.OnComplete(delegate()
        {
            if (callback != null)
            {
                callback.Call();
            }
        });
    }

    public static void DOScaleForLua(RectTransform rectTrans, Vector3 endValue, float duration, LuaFunction callBack = null, object param = null)
    {
        m_tween = (rectTrans.DOScale(endValue, duration));
        m_tween.OnComplete(delegate()
        {
            if (callBack != null)
            {
                callBack.Call(param);
            }
        });
    }

    /// <summary>
    /// Combines DOScaleForLua's completion call with the shared m_easeType and independent update;
    /// for example after SetEase(30) the scale ends with an OutBounce.
    /// </summary>
    public static void DOScaleWithTypeForLua(RectTransform rectTrans, Vector3 endValue, float duration, LuaFunction callBack = null, object param = null)
    {
        m_tween = (rectTrans.DOScale(endValue, duration));
        m_tween.SetEase(m_easeType);
        m_tween.SetUpdate(true);
        m_tween.OnComplete(delegate()
        {
            if (callBack != null)
            {
                callBack.Call(param);
            }
        });
    }

    public static void DOScaleY(RectTransform rectTrans, float endValue, float duration)
    {
        m_tween = (rectTrans.DOScaleY(endValue, duration));
    }

    /// <summary>
    /// The Lua function is only stored in LuaScaleCallBackFunc, not attached to the tween; a null
    /// callBack leaves any earlier stored delegate in place.
    /// </summary>
    public static void DOScaleY(RectTransform rectTrans, float endValue, float duration, LuaFunction callBack)
    {
        m_tween = (rectTrans.DOScaleY(endValue, duration));
        if (callBack != null)
        {
            LuaScaleCallBackFunc = delegate()
            {
                callBack.Call();
            };
        }
    } 


    public static void DOScaleX(RectTransform rectTrans, float endValue, float duration)
    {
        m_tween = (rectTrans.DOScaleX(endValue, duration));
    }
    /// <summary>
    /// Last tween created by most methods here; SetUpdate and SetCompleteCallBack act on it, so
    /// they must follow the call that created the intended tween.
    /// </summary>
    public static Tween m_tween;
    public static void SetUpdate(bool isUpdate = true)
    {
        m_tween.SetUpdate(isUpdate);
    }

    /// <summary>
    /// OnComplete holds one handler, so this replaces one set by a ForLua method, which then no
    /// longer calls back with its param.
    /// </summary>
    public static void SetCompleteCallBack(LuaFunction luaCallBack)
    {
        TweenCallback o = delegate()
        {
            if (luaCallBack != null)
            {
                luaCallBack.Call();
                
            }
        };
        m_tween.OnComplete(o);
    }

    public static void WaitCallBackCopy(LuaFunction luaCallBack)
    {
        tmpConfirmCallback = delegate()
        {
            if (luaCallBack != null)
            {
                luaCallBack.Call();
            }
        };
    }

    public static void WaitLuaCallBack(LuaFunction luaCallBack)
    {
        LuaCallBackFunc = delegate()
        {
            if (luaCallBack != null)
            {
                luaCallBack.Call();
                
            }
        };
    }

    /// <summary>
    /// Dropping the three delegates also releases the LuaFunction references their closures hold;
    /// m_tween and m_easeType are left unchanged.
    /// </summary>
    public static void Reset()
    {
        tmpConfirmCallback = null;
        LuaCallBackFunc = null;
        LuaScaleCallBackFunc = null;
    }
}
