/*
 * An item's attributes counted by source, each as attribute id -> value: RoleModel.GetItemAttrValue
 * asks for one source (AttrType), ItemModel.GetItemForceValue for the sum of all five.
 * - base: the item's baseAttr (item_conf);
 * - strengthen: each base attribute times the attr_ratio of the itemStrenNew_conf row whose key
 *   UlvQalSlv is "useLv_quality_slv", for an item strengthened above level 0;
 * - gems: the baseAttr of the gem item set in each of slot1..slot5 (a slot holds the gem's proto id;
 *   0 is an empty hole and less than 0 one not yet opened);
 * - enchant: the item's own enchantAttr list;
 * - star: the attr of the itemStar_conf row for (useLv, quality, star), for an item above star 0.
 */
using System.Collections.Generic;

public static partial class UtilsExtends
{
    public static void CountAttrs(Proto_detailItemInfo itemDetail, out Dictionary<int, float> attrs)
    {
        attrs = new Dictionary<int, float>();
        Dictionary<int, float> part;
        itemDetail.CountBaseAttrValue(out part);
        AddAttrs(attrs, part);
        itemDetail.CountStrenAttrValue(out part);
        AddAttrs(attrs, part);
        itemDetail.CountGemAttrValue(out part);
        AddAttrs(attrs, part);
        itemDetail.CountEnchantAttrValue(out part);
        AddAttrs(attrs, part);
        itemDetail.CountStarAttrValue(out part);
        AddAttrs(attrs, part);
    }

    public static void CountBaseAttrValue(this Proto_detailItemInfo itemDetail, out Dictionary<int, float> attrs)
    {
        attrs = new Dictionary<int, float>();
        Item itemVo = GetItemVoOf(itemDetail);
        if (itemVo != null)
            AddAttrs(attrs, itemVo.baseAttrList);
    }

    public static void CountStrenAttrValue(this Proto_detailItemInfo itemDetail, out Dictionary<int, float> attrs)
    {
        attrs = new Dictionary<int, float>();
        Item itemVo = GetItemVoOf(itemDetail);
        if (itemVo == null || itemVo.baseAttrList == null || itemDetail.slv <= 0)
            return;
        string key = string.Format("{0}_{1}_{2}", itemVo.useLv, itemVo.quality, itemDetail.slv);
        ItemStrenVo strenVo = DataEntry.itemStrenModel.GetItemStrenVo(key);
        if (strenVo == null)
            return;
        foreach (KeyValuePair<int, float> pair in itemVo.baseAttrList)
            attrs[pair.Key] = pair.Value * strenVo.attr_ratio;
    }

    public static void CountGemAttrValue(this Proto_detailItemInfo itemDetail, out Dictionary<int, float> attrs)
    {
        attrs = new Dictionary<int, float>();
        if (itemDetail == null)
            return;
        int[] slots = { itemDetail.slot1, itemDetail.slot2, itemDetail.slot3, itemDetail.slot4, itemDetail.slot5 };
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] <= 0)
                continue;
            Item gemVo = DataEntry.itemModel.GetItemVo(slots[i]);
            if (gemVo != null)
                AddAttrs(attrs, gemVo.baseAttrList);
        }
    }

    public static void CountEnchantAttrValue(this Proto_detailItemInfo itemDetail, out Dictionary<int, float> attrs)
    {
        attrs = new Dictionary<int, float>();
        if (itemDetail == null)
            return;
        for (int i = 0; i < itemDetail.enchantAttr.Count; i++)
        {
            Proto_attr attr = itemDetail.enchantAttr[i];
            attrs[attr.id] = attrs.GetValue(attr.id) + attr.val;
        }
    }

    public static void CountStarAttrValue(this Proto_detailItemInfo itemDetail, out Dictionary<int, float> attrs)
    {
        attrs = new Dictionary<int, float>();
        Item itemVo = GetItemVoOf(itemDetail);
        if (itemVo == null || itemDetail.star <= 0)
            return;
        ItemStarVo starVo = DataEntry.itemStarModel.GetItemStarVo(itemVo.useLv, itemVo.quality, itemDetail.star);
        if (starVo == null || starVo.dicAttr == null)
            return;
        foreach (KeyValuePair<int, int> pair in starVo.dicAttr)
            attrs[pair.Key] = attrs.GetValue(pair.Key) + pair.Value;
    }

    private static Item GetItemVoOf(Proto_detailItemInfo itemDetail)
    {
        return itemDetail == null ? null : DataEntry.itemModel.GetItemVo(itemDetail.protoId);
    }

    private static void AddAttrs(Dictionary<int, float> sum, Dictionary<int, float> part)
    {
        if (part == null)
            return;
        foreach (KeyValuePair<int, float> pair in part)
            sum[pair.Key] = sum.GetValue(pair.Key) + pair.Value;
    }
}
