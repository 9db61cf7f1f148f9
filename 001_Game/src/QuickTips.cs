/*
 * Short floating messages: a red one for failures, a green one for success, any colour, and
 * "item x count" gains. Each stays up for SHOW_TIME seconds; the newest is last in Showing.
 * Every tip is also written to the log. ShowAvailableItem hands the "use now" tip to
 * AvailableItemTips.
 */
using System.Collections.Generic;
using UnityEngine;

public static class QuickTips
{
    public class Tip
    {
        public string text;
        public Color color;
        public float endTime;
    }

    public const float SHOW_TIME = 2f;

    private static readonly List<Tip> s_listTips = new List<Tip>();

    /// <summary>The tips still on screen, oldest first.</summary>
    public static List<Tip> Showing
    {
        get
        {
            s_listTips.RemoveAll(t => t.endTime <= Time.realtimeSinceStartup);
            return s_listTips;
        }
    }

    public static void ShowQuickTips(string text, Color color)
    {
        Tip tip = new Tip();
        tip.text = text;
        tip.color = color;
        tip.endTime = Time.realtimeSinceStartup + SHOW_TIME;
        Showing.Add(tip);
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
