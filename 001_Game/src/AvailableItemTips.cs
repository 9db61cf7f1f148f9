/*
 * Shows a pop-up tip for one item at a time (name, quality frame, icon, stack count and a tip
 * line) and queues further requests until the current one closes. InitAvailableItemTips must run
 * first to find the child widgets and hook up the close button and click handlers.
 * PushIntoOpenQueue either shows an item at once or enqueues it. OnBtnCloseClick is the one exit
 * path, reached from the close button, from OnItemClick and from the fade in DestoryDalayTime; it
 * either swaps in the next queued item or shrinks and hides the panel. All state is static, so
 * there is one shared panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Engine;
using UGUIExtend;
using LuaInterface;
/// <summary>
/// Holds one queued request with the same values PushIntoOpenQueue takes, so the panel can be
/// filled later when OnBtnCloseClick dequeues it.
/// </summary>
public class AvailableItem
{
    public int ItemId;
    public int Stack;
    public AvailableItemTips.AVAILABLE_ITEM_CLICK_CALLBACK ClickCallback;
    public AvailableItemTips.AVAILABLE_ITEM_CLICK_CALLBACK CloseCallback;
    public object ClickCallbackParam;
    public string tip;
}

public static class AvailableItemTips
{
    public delegate void AVAILABLE_ITEM_CLICK_CALLBACK(object param);
    private delegate void ON_UPDATE_CALLBACK(float dt);

    /// <summary>
    /// Stays -1 until an id is set; the ItemId setter refreshes the widgets only for ids above 100.
    /// </summary>
    private static int m_iCurrentItemId = -1;
    private static int m_iCurrentStack = 0;

    private static Image m_imgBg;
    private static Text m_txtItemName;
    private static Image m_imgQuality;
    private static Image m_imgIcon;
    private static Text m_txtStack;
    private static Text m_txtTip;
    private static Button m_btnClose;
    private static GameObject m_kRoot;
    private static RectTransform m_transRootTrans;
    private static Updater m_updateFunc;

    /// <summary>
    /// Set true by a direct show in PushIntoOpenQueue and cleared only when OnBtnCloseClick finds
    /// the queue empty, so it stays true while queued items are shown and new pushes keep going to
    /// the queue.
    /// </summary>
    private static bool m_bIsShowingItem = false;

    private static Queue<AvailableItem> m_kOpenQueue;
    /// <summary>
    /// Callbacks and parameter of the item on screen, copied from the push or from the dequeued
    /// AvailableItem, and cleared only after the final hide tween.
    /// </summary>
    private static AVAILABLE_ITEM_CLICK_CALLBACK m_kCurrentClickCallback;
    private static AVAILABLE_ITEM_CLICK_CALLBACK m_kCurrentCloseCallback;
    private static object m_kCurrentCallbackParam;

    /// <summary>
    /// Returns the live queue, not a copy; it is null until InitAvailableItemTips has run.
    /// </summary>
    public static Queue<AvailableItem> OpenQueue
    {
        get
        {
            return m_kOpenQueue;
        }
    }

    /// <summary>
    /// Starts the panel at zero scale and inactive, so every show must scale it back to one. Reuses
    /// an existing Updater on root before adding one, because DestoryDalayTime drives its fade
    /// through it.
    /// </summary>
    public static void InitAvailableItemTips(GameObject root)
    {
        m_kRoot = root;
        m_transRootTrans = root.GetComponent<RectTransform>();
        m_transRootTrans.localScale = Vector3.zero;
        m_updateFunc = root.GetComponent<Updater>();
        if (m_updateFunc == null)
        {
            m_updateFunc = root.AddComponent<Updater>();
        }
        m_txtItemName = m_transRootTrans.FindChild("TitleBg").FindChild("ItemName").GetComponent<Text>();
        m_imgBg = m_transRootTrans.FindChild("TitleBg").GetComponent<Image>();
        m_imgQuality = m_transRootTrans.FindChild("Item").FindChild("Quality").GetComponent<Image>();
        m_imgIcon = m_transRootTrans.FindChild("Item").FindChild("Icon").GetComponent<Image>();
        m_txtStack = m_transRootTrans.FindChild("Item").FindChild("Icon").FindChild("Stack").GetComponent<Text>();
        m_txtTip = m_transRootTrans.FindChild("Tip").GetComponent<Text>();
        m_btnClose = m_transRootTrans.FindChild("btnClose").GetComponent<Button>();
        m_kOpenQueue = new Queue<AvailableItem>();

        m_btnClose.onClick.AddListener(OnBtnCloseClick);
        // Pressing the icon or the tip text runs OnItemClick, which uses the current click
        // callback.
        UGUIEventHandlerBase.AddListener(m_imgIcon.gameObject, UGUIEventType.EU_POINTERDOWN, OnItemClick);
        UGUIEventHandlerBase.AddListener(m_txtTip.gameObject, UGUIEventType.EU_POINTERDOWN, OnItemClick);
        root.SetActiveExt(false);
    }


    /// <summary>
    /// Keeps each widget's RGB and replaces only the alpha, clamped to 0..1; the tip text is not
    /// faded.
    /// </summary>
    public static void SetAlpha(float value)
    {
        Color kEndTextColor = m_txtItemName.color;
        Color kEndImgColor = m_imgQuality.color;
        Color kEndImgBgColor = m_imgBg.color;
        Color kEndImgIconColor = m_imgIcon.color;
        Color kEndTxtStackColor = m_txtStack.color;
        float alpha = Mathf.Clamp01(value);

        m_imgBg.color = new Color(kEndImgBgColor.r, kEndImgBgColor.g, kEndImgBgColor.b, alpha);
        m_imgQuality.color = new Color(kEndImgColor.r, kEndImgColor.g, kEndImgColor.b, alpha);
        m_imgIcon.color = new Color(kEndImgIconColor.r, kEndImgIconColor.g, kEndImgIconColor.b, alpha);
        m_txtStack.color = new Color(kEndTxtStackColor.r, kEndTxtStackColor.g, kEndTxtStackColor.b, alpha);
        m_txtItemName.color = new Color(kEndTextColor.r, kEndTextColor.g, kEndTextColor.b, alpha);

    }

    private static Updater.ON_UPDATE callBack = null;
    /// <summary>
    /// Incremented by every DestoryDalayTime and OnBtnCloseClick call; closures capture the value
    /// they started with and do nothing once it has moved on, so a stale timer or fade cannot close
    /// a newer item.
    /// </summary>
    private static int m_iFadeToken = 0;

    /// <summary>
    /// Passes delayTime to Utils.DelayCall, and when the delayed function runs it installs a
    /// per-frame fade on the shared Updater. Alpha falls by 0.3 per second of Time.deltaTime, so
    /// from 1 it reaches 0.001 after about 3.3 s; the fade then removes itself and closes the item
    /// as the close button would.
    /// </summary>
    public static void DestoryDalayTime(float delayTime)
    {
        float alpha = 1f;
        int token = ++m_iFadeToken;
        Utils.DELAY_FUNC func = (param) =>
        {
            if (token != m_iFadeToken) return;
            callBack = (dt) =>
            {
                if (token != m_iFadeToken) return;
                alpha -= Time.deltaTime * 0.3F;
                SetAlpha(alpha);
                if (alpha <= 0.001f)
                {
                    // Cleared before closing so this fade stops, even though OnBtnCloseClick may
                    // install a new one for the next item.
                    m_updateFunc.onUpdate = null;
                    OnBtnCloseClick();
                }
            };
            m_updateFunc.onUpdate = callBack;
        };
        Utils.DelayCall(delayTime, func, null, m_updateFunc);
    }

    private static void OnBtnCloseClick()
    {
        // Invalidates any pending delay or running fade of the item being closed.
        m_iFadeToken++;
        if (m_kCurrentCloseCallback != null)
        {
            m_kCurrentCloseCallback(null);
        }
        if (m_kOpenQueue.Count > 0)
        {
            TweenCallback action = () =>
                    {
                        AvailableItem kItem = m_kOpenQueue.Dequeue();
                        m_kCurrentClickCallback = kItem.ClickCallback;
                        m_kCurrentCloseCallback = kItem.CloseCallback;
                        m_kCurrentCallbackParam = kItem.ClickCallbackParam;
                        ItemId = kItem.ItemId;
                        Stack = kItem.Stack;
                        m_txtTip.text = kItem.tip;
                        SetAlpha(1f);
                        DestoryDalayTime(10f);
                        Tween kTween = m_transRootTrans.DOScale(Vector3.one, 0.25f);
                        kTween.SetUpdate(true);
                        kTween.SetEase(Ease.InOutBack);
                    };
            // Alpha of at least 0.9 means the panel is still fully visible, as after a click, so
            // it shrinks first and the next item is filled in when the shrink completes. After a
            // fade the panel is nearly transparent, so the next item is filled in at once and only
            // scaled back up.
            if (m_imgBg.color.a >= 0.9f)
            {
                Tween kTween = m_transRootTrans.DOScale(Vector3.zero, 0.25f);
                kTween.SetUpdate(true);
                kTween.SetEase(Ease.InOutBack);
                kTween.OnComplete(action);
            }
            else
            {
                AvailableItem kItem = m_kOpenQueue.Dequeue();
                m_kCurrentClickCallback = kItem.ClickCallback;
                m_kCurrentCloseCallback = kItem.CloseCallback;
                m_kCurrentCallbackParam = kItem.ClickCallbackParam;
                ItemId = kItem.ItemId;
                Stack = kItem.Stack;
                m_txtTip.text = kItem.tip;
                SetAlpha(1f);
                // The 10 s timer starts only after the scale-up tween, so the next item gets its
                // full display time.
                TweenCallback call = () =>
			        {
				        DestoryDalayTime(10f);
			        };
                Tween kTween = m_transRootTrans.DOScale(Vector3.one, 0.25f);
                kTween.SetUpdate(true);
                kTween.SetEase(Ease.InOutBack);
                kTween.OnComplete(call);
            }
              
		}else{
				// Cleared before the tween so that a push arriving during the shrink shows
				// directly instead of queuing.
				m_bIsShowingItem = false;		
            TweenCallback action = () =>
			        {
                        // A push during the 0.25 s shrink has set the flag again and filled in new
                        // content; returning here keeps that item's callbacks and leaves the panel
                        // active.
                        if (m_bIsShowingItem) return;
                        m_kCurrentClickCallback = null;
				        m_kCurrentCloseCallback = null;
                        m_kCurrentCallbackParam = null;
                        m_kRoot.SetActiveExt(false);
			        };
                				
			        Tween kTween = m_transRootTrans.DOScale(Vector3.zero, 0.25f);
                    kTween.SetUpdate(true);
			        kTween.SetEase(Ease.InOutBack);
                    kTween.OnComplete(action);
			}

        
    }

    /// <summary>
    /// With no click callback the press is ignored and the panel stays open; otherwise the callback
    /// runs with the stored parameter and the panel closes.
    /// </summary>
    private static void OnItemClick(GameObject target, object param)
    {
        if (m_kCurrentClickCallback != null)
        {
            m_kCurrentClickCallback(m_kCurrentCallbackParam);
            OnBtnCloseClick();
        }
    }

    public static int ItemId
    {
        get
        {
            return m_iCurrentItemId;
        }
        set
        {
            m_iCurrentItemId = value;
            // Ids of 100 or less are stored but leave the name, colour and icons of the previous
            // item; ids with no item data also leave them unchanged.
            if (value > 100)
            {
                Item itemVo = DataEntry.itemModel.GetItemVo(value);
                if (itemVo != null)
                {
                    m_txtItemName.text = itemVo.itemName;
                    m_txtItemName.color = ColorManager.GetInstance().GetQualityColor(itemVo.quality);
                    // The icon sprite name is the item's icon plus "_80", so icon "sword" requests
                    // "sword_80".
                    SpriteManager.Instance.SetImage(m_imgIcon, string.Format("{0}_{1}", itemVo.icon, 80));
                    SpriteManager.Instance.SetImage(m_imgQuality, string.Format("quality_{0}", itemVo.quality));
                }

            }
        }
    }

    public static int Stack
    {
        get
        {
            return m_iCurrentStack;
        }
        set
        {
            m_iCurrentStack = value;
            // A stack of 5 shows "x5"; zero or a negative value clears the text.
            if (value > 0)
            {
                m_txtStack.text = string.Format("x{0}", value);
            }
            else
            {
                m_txtStack.text = string.Empty;
            }
        }
    }

    public static void PushIntoOpenQueue(int itemId, int stack, AVAILABLE_ITEM_CLICK_CALLBACK callback, object callbackParam = null, string tip = "马上使用！",
        AVAILABLE_ITEM_CLICK_CALLBACK closeCallback = null)
    {
        // Calls made before InitAvailableItemTips are dropped silently.
        if (m_kRoot == null)
        {
            return;
        }

        // Shows directly only when nothing is on screen and nothing is waiting, so queued items
        // keep their order.
        if (!m_bIsShowingItem && m_kOpenQueue.Count == 0)
        {
            m_bIsShowingItem = true;
            ItemId = itemId;
            Stack = stack;
            m_kCurrentClickCallback = callback;
            m_kCurrentCloseCallback = closeCallback;
            m_kCurrentCallbackParam = callbackParam;
            m_txtTip.text = tip;
            // No DestoryDalayTime call is made on this path, so a directly shown item stays until
            // it is closed or clicked; only items taken from the queue get the 10 s timer and
            // fade.
            SetAlpha(1f);
            Tween kTween = m_transRootTrans.DOScale(Vector3.one, 0.25f);
            kTween.SetUpdate(true);
            kTween.SetEase(Ease.InOutBack);
        }
        else
        {
            AvailableItem kTemp = new AvailableItem();
            kTemp.ItemId = itemId;
            kTemp.Stack = stack;
            kTemp.ClickCallback = callback;
            kTemp.CloseCallback = closeCallback;
            kTemp.ClickCallbackParam = callbackParam;
            kTemp.tip = tip;
            m_kOpenQueue.Enqueue(kTemp);

        }

        // Runs on both paths; while an item is already up, this only repeats the activation.
        m_kRoot.SetActiveExt(true);
    }

    /// <summary>
    /// Wraps the Lua function in a delegate that passes callbackParam itself, so null is forwarded
    /// as the stored parameter and no close callback is set. The wrapper is never null, so clicking
    /// always closes the panel, even when callback is null.
    /// </summary>
    public static void PushIntoOpenQueue(int itemId, int stack, LuaFunction callback, object callbackParam = null, string tip = "马上使用！")
    {
        if (m_kRoot == null)
        {
            return;
        }

        AVAILABLE_ITEM_CLICK_CALLBACK temp = (param) =>
        {
            if (callback != null) callback.Call(callbackParam);
        };

        PushIntoOpenQueue(itemId, stack, temp, null, tip, null);
    }
}
