/*
 * Short floating messages: a red one for failures, a green one for success, any colour, and
 * "item x count" gains. Each is a line of text ("QuickTip") in the quick-tips layer of the boot
 * scene (UGUIRootCanvas/UIQuickTipsLayer) for SHOW_TIME seconds; the newest is last in Showing.
 * Every tip is also written to the log. ShowAvailableItem hands the "use now" tip to
 * AvailableItemTips.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class QuickTips
{
    public const float SHOW_TIME = 2f;

    private static readonly List<Text> s_listTips = new List<Text>();

    /// <summary>The tips still on screen, oldest first.</summary>
    public static List<Text> Showing
    {
        get
        {
            s_listTips.RemoveAll(t => t == null);
            return s_listTips;
        }
    }

    public static void ShowQuickTips(string text, Color color)
    {
        Text tip = new GameObject("QuickTip", typeof(RectTransform)).AddComponent<Text>();
        tip.transform.SetParent(GameObject.Find("UGUIRootCanvas/UIQuickTipsLayer").transform, false);
        tip.text = text;
        tip.color = color;
        Showing.Add(tip);
        DOTween.Sequence().AppendInterval(SHOW_TIME).AppendCallback(() => Object.Destroy(tip.gameObject)).SetUpdate(true);
        Logger.Log("[tips] " + text, color);
    }

    public static void ShowRedQuickTips(string text)
    {
        ShowQuickTips(text, Color.red);
    }

    public static void ShowGreenQuickTips(string text)
    {
        ShowQuickTips(text, Color.green);
    }

    public static void ShowItemTips(int itemId, int itemNum)
    {
        Item vo = DataEntry.itemModel.GetItemVo(itemId);
        if (vo == null)
            return;
        ShowQuickTips(string.Format("{0:s}x{1}", vo.itemName, itemNum), Engine.ColorManager.Instance.GetQualityColor(vo.quality));
    }

    public static void ShowAvailableItem(int itemId, int stack, AvailableItemTips.AVAILABLE_ITEM_CLICK_CALLBACK callback, object callbackParam,
        string tip, AvailableItemTips.AVAILABLE_ITEM_CLICK_CALLBACK closeCallback)
    {
        AvailableItemTips.PushIntoOpenQueue(itemId, stack, callback, callbackParam, tip, closeCallback);
    }
}
