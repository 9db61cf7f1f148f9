// Part of the game-server stand-in: the bag module (4) and the trade module (13): item tips, use, sale, tidying, the
// GM item command, melting one or many, wearing and taking off, strengthening, stars, baptising and its locks, gem holes
// and gems, gem combining, equipment composing, fashions, the float text of new items; and the consignment market.
// Positions: the bag holds 1..100, worn items sit at their item_conf equipPos (1001..1010). Every change reaches the
// client as Bag_ItemPosChange (an entry with protoId 0 empties its position), money as Role_MoneyUpdate. Costs follow
// item_conf, itemStrenLv_conf, itemStrenMaxLv_conf, itemStrenNew_conf, itemStar_conf, itemSlot_conf,
// itemEnchantLv_conf, itemRecipe_conf, itemEquipCombine_conf and fashion_conf; the plain rules used without a table, and
// where the tables say nothing (baptising, market prices), are named beside them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Role
    {
        public readonly List<int> fashions = new List<int>();  // fashion ids owned
        public int fashion;                                     // the fashion shown, 0 for none
    }

    /// <summary>An item on the consignment market.</summary>
    public class TradeLot
    {
        public int uid, sellerId, bindGold, gold, time;
        public Proto_detailItemInfo item;
    }

    public partial class World
    {
        const int BAG_SIZE = 100;
        const int TRADE_LOTS = 10;      // plain: lots one seller may have on sale
        const int TRADE_PAGE = 10;      // plain: lots on one market page
        public readonly List<TradeLot> market = new List<TradeLot>();
        int m_nextLotUid;
        static Dictionary<int, Item> s_items;

        void InitBag()
        {
            // The game's console: "$$add_item <item id> [num]", "$$add_money <money id> <num>", "$$add_gold <num>".
            OnGm("add_item", (s, args) =>
            {
                if (s.role == null || args.Length < 2) return;
                int id = int.Parse(args[1]);
                if (id >= 100 && ItemVo(id) == null) { Error(s, new Proto_C2S_Bag_TestAddItem(), 271); return; }
                if (!Grant(s, new[] { new KeyValuePair<int, int>(id, args.Length > 2 ? int.Parse(args[2]) : 1) })) Error(s, new Proto_C2S_Bag_TestAddItem(), 270);
            });
            OnGm("add_money", (s, args) =>
            {
                if (s.role == null || args.Length < 3) return;
                int id = int.Parse(args[1]), num = int.Parse(args[2]);
                if (num >= 0) { Gain(s, id, num); return; }
                SetMoney(s.role, id, Math.Max(0, Money(s.role, id) + num));  // a negative number takes money away
                SendMoney(s, id);
            });
            OnGm("add_gold", (s, args) => { if (s.role != null && args.Length > 1) Gain(s, GOLD, int.Parse(args[1])); });

            OnRole<Proto_C2S_Bag_ReqItemInfo>((s, r, m) =>
            {
                Role t = m.roleId == 0 ? r : roles.TryGetValue(m.roleId, out Role o) ? o : null;
                Proto_detailItemInfo item = t == null ? null : AnyItem(t, m.pos);
                if (item == null) { Error(s, m, 271); return; }
                s.Send(new Proto_S2C_Bag_RetItemInfo { itemDetail = item });
            });
            OnRole<Proto_C2S_Bag_TestAddItem>((s, r, m) =>
            {
                if (m.num <= 0 || (Tables.Rows<Item>("item_conf").Count > 0 && ItemVo(m.protoId) == null)) { Error(s, m, 271); return; }
                if (!Grant(s, new[] { new KeyValuePair<int, int>(m.protoId, m.num) })) Error(s, m, 270);
            });
            OnRole<Proto_C2S_Bag_UseItem>((s, r, m) =>
            {
                Proto_detailItemInfo item = BagItem(r, m.pos);
                if (item == null) { Error(s, m, 271); return; }
                if (m.num <= 0 || m.num > item.stack) { Error(s, m, 283); return; }
                Item vo = ItemVo(item.protoId);
                if (vo != null && vo.useLv > r.lv) { Error(s, m, 293); return; }
                // The use effects the tables name: a fashion item (a fashion_conf fashionId) joins the fashions, a potion
                // (item_conf itemType 2) puts the buff its objId names on the role. Other items cannot be used.
                bool isFashion = Tables.Rows<FashionVo>("fashion_conf").Any(f => f.fashionId == item.protoId);
                int buff = vo != null && vo.itemType == 2 ? vo.objId : 0;
                if (!isFashion && buff <= 0) { Error(s, m, 303); return; }
                if (isFashion && r.fashions.Contains(item.protoId)) { Error(s, m, 305); return; }
                if (isFashion) r.fashions.Add(item.protoId);
                var changes = new List<Proto_detailItemInfo>();
                TakeAt(r, item, m.num, changes);
                SendChanges(s, changes);
                if (isFashion) s.Send(FashionInfo(r));
                var on = new Proto_S2C_Scene_Player_buff_on { casterId = r.id, victimId = r.id, buffId = buff };
                if (buff > 0) foreach (Session o in Others(s).Append(s)) o.Send(on);
            });
            OnRole<Proto_C2S_Bag_SellItem>((s, r, m) =>
            {
                Proto_detailItemInfo item = BagItem(r, m.pos);
                if (item == null) { Error(s, m, 271); return; }
                int price = (ItemVo(item.protoId)?.gold ?? 0) * item.stack;  // item_conf gold: what one piece sells for
                var changes = new List<Proto_detailItemInfo>();
                TakeAt(r, item, item.stack, changes);
                SendChanges(s, changes);
                Gain(s, GOLD, price);
            });
            OnRole<Proto_C2S_Bag_Tidybag>((s, r, m) =>
            {
                // Stacks of one kind and binding are merged, then the bag is laid out again in item_conf order.
                var merged = new List<Proto_detailItemInfo>();
                foreach (Proto_detailItemInfo item in r.bag.OrderBy(i => ItemVo(i.protoId)?.order ?? 0).ThenBy(i => i.protoId).ThenByDescending(i => i.stack))
                {
                    Proto_detailItemInfo into = merged.FirstOrDefault(x => x.protoId == item.protoId && x.bind == item.bind && x.stack < MaxStack(x.protoId));
                    int left = item.stack;
                    if (into != null)
                    {
                        int moved = Math.Min(left, MaxStack(into.protoId) - into.stack);
                        into.stack += (short)moved;
                        left -= moved;
                    }
                    if (left <= 0) continue;
                    item.stack = (short)left;
                    merged.Add(item);
                }
                r.bag.Clear();
                for (int i = 0; i < merged.Count; i++)
                {
                    merged[i].pos = (short)(i + 1);
                    r.bag.Add(merged[i]);
                }
                var reply = new Proto_S2C_Bag_RetBagInfo();
                reply.itemList.AddRange(r.bag);
                s.Send(reply);
            });

            OnRole<Proto_C2S_Bag_EquipUp>((s, r, m) =>
            {
                Proto_detailItemInfo item = BagItem(r, m.pos);
                Item vo = item == null ? null : ItemVo(item.protoId);
                if (vo == null) { Error(s, m, 271); return; }
                if (vo.equipPos <= 1000) { Error(s, m, 286); return; }
                if (vo.useLv > r.lv) { Error(s, m, 285); return; }
                if (vo.career != 0 && vo.career != r.proto) { Error(s, m, 272); return; }
                Proto_detailItemInfo old = Equip(r, vo.equipPos);
                r.bag.Remove(item);
                item.pos = (short)vo.equipPos;
                r.equips.Add(item);
                var changes = new List<Proto_detailItemInfo> { item };
                if (old != null)
                {
                    r.equips.Remove(old);
                    old.pos = m.pos;
                    r.bag.Add(old);
                    changes.Add(old);
                }
                else changes.Add(Gone(m.pos));
                SendChanges(s, changes);
                SendAttrs(s);
                TaskEvent(s, 8, item.protoId);   // SRV_TASK_EQUIP_CHANGE
                TaskEvent(s, 26, item.protoId);  // SRV_TASK_WEAR_EQUIP_TO_HERO
            });
            OnRole<Proto_C2S_Bag_EquipDown>((s, r, m) =>
            {
                Proto_detailItemInfo item = Equip(r, m.pos);
                if (m.pos == 1009) { Error(s, m, 304); return; }  // the main weapon stays (the client puts a default one there)
                if (item == null) { Error(s, m, 271); return; }
                int free = FreePos(r);
                if (free == 0) { Error(s, m, 270); return; }
                r.equips.Remove(item);
                item.pos = (short)free;
                r.bag.Add(item);
                SendChanges(s, new List<Proto_detailItemInfo> { Gone(m.pos), item });
                SendAttrs(s);
            });

            OnRole<Proto_C2S_Bag_ReqItemStren>((s, r, m) =>
            {
                Proto_detailItemInfo item = AnyItem(r, m.pos);
                Item vo = item == null ? null : ItemVo(item.protoId);
                if (vo == null) { Error(s, m, 271); return; }
                if (vo.equipPos <= 1000) { Error(s, m, 286); return; }
                // itemStrenMaxLv_conf caps the level by quality, itemStrenLv_conf prices the next level (gold and
                // "stone,num"), itemStrenNew_conf gives its success rate in percent; without them: level 10 at most,
                // 100 gold times the next level, always a success.
                ItemStrenMaxLvVo max = Tables.Find<ItemStrenMaxLvVo>("itemStrenMaxLv_conf", v => v.qality == vo.quality);
                if (item.slv >= (max != null ? max.maxSlv : 10)) { Error(s, m, 278); return; }
                bool table = Tables.Rows<ItemStrenLvVo>("itemStrenLv_conf").Count > 0;
                ItemStrenLvVo cost = Tables.Find<ItemStrenLvVo>("itemStrenLv_conf", v => v.lv == item.slv + 1);
                if (table && cost == null) { Error(s, m, 277); return; }
                var stones = Tables.Pairs(cost?.needStone);
                if (stones.Any(p => CountItem(r, p.Key) < p.Value)) { Error(s, m, 279); return; }
                if (!Pay(s, GOLD, cost != null ? cost.needGold : 100 * (item.slv + 1))) { Error(s, m, 401); return; }
                var changes = new List<Proto_detailItemInfo>();
                foreach (var p in stones) TakeItem(r, p.Key, p.Value, changes);
                ItemStrenVo rate = Tables.Find<ItemStrenVo>("itemStrenNew_conf", v => v.UlvQalSlv == vo.useLv + "_" + vo.quality + "_" + (item.slv + 1));
                bool success = rate == null || rate.rate >= 100 || Random.Shared.Next(100) < rate.rate;
                if (success) item.slv++;
                Bind(item);
                changes.Add(item);
                SendChanges(s, changes);
                s.Send(new Proto_S2C_Bag_RetItemStren { ret = (sbyte)(success ? 1 : 0), roleId = r.id, pos = item.pos, slv = item.slv });
                if (!success) return;
                if (item.pos > 1000) SendAttrs(s);
                TaskEvent(s, 7, item.protoId);   // SRV_TASK_EQUIP_UPLEVEL
                TaskEvent(s, 54, item.protoId);  // SRV_TASK_EQUIP_UPLEVEL_ANY_EQUIP
            });
            OnRole<Proto_C2S_Bag_ItemStar>((s, r, m) =>
            {
                Proto_detailItemInfo item = AnyItem(r, m.pos);
                Item vo = item == null ? null : ItemVo(item.protoId);
                if (vo == null) { Error(s, m, 271); return; }
                if (vo.equipPos <= 1000) { Error(s, m, 286); return; }
                // itemStar_conf: the row of the next star (item level, quality, star) holds its stones and money and the
                // top star; without the table, five stars at most for 1000 gold times the next star.
                bool table = Tables.Rows<ItemStarVo>("itemStar_conf").Count > 0;
                ItemStarVo next = Tables.Find<ItemStarVo>("itemStar_conf", v => v.itemLv == vo.useLv && v.quality == vo.quality && v.star == item.star + 1);
                if (table ? next == null || (next.maxStar > 0 && item.star >= next.maxStar) : item.star >= 5) { Error(s, m, 288); return; }
                var stones = Tables.Pairs(next?.stone);
                var money = table ? Tables.Pairs(next.money) : new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(GOLD, 1000 * (item.star + 1)) };
                if (stones.Any(p => CountItem(r, p.Key) < p.Value)) { Error(s, m, 290); return; }
                if (money.Any(p => Money(r, p.Key) < p.Value)) { Error(s, m, 400); return; }
                var changes = new List<Proto_detailItemInfo>();
                foreach (var p in stones) TakeItem(r, p.Key, p.Value, changes);
                foreach (var p in money) Pay(s, p.Key, p.Value);
                item.star++;
                Bind(item);
                changes.Add(item);
                SendChanges(s, changes);
                if (item.pos > 1000) SendAttrs(s);
                TaskEvent(s, 6, item.protoId);   // SRV_TASK_HERO_STAR_UP
                TaskEvent(s, 57, item.protoId);  // SRV_TASK_STARUP_ANY_HERO
            });
            OnRole<Proto_C2S_Bag_ReqBaptise>((s, r, m) =>
            {
                Proto_detailItemInfo item = AnyItem(r, m.pos);
                Item vo = item == null ? null : ItemVo(item.protoId);
                if (vo == null) { Error(s, m, 271); return; }
                if (vo.equipPos <= 1000) { Error(s, m, 286); return; }
                // Plain rule (no table prices or shapes baptising): as many lines as the quality (1 to 4), each line
                // not locked re-rolled to one of the item's base attributes at 10-100% of its itemEnchantLv_conf limit
                // for the item's level (the base value when there is none); 100 gold times the item level, and 10
                // diamonds for each locked line.
                int locked = item.baptiseAttr.Count(a => a.lock_stat == 1);
                if (r.bindGold + r.realGold < 10 * locked) { Error(s, m, 126); return; }
                if (!Pay(s, GOLD, 100 * Math.Max(1, vo.useLv))) { Error(s, m, 401); return; }
                PayDiamonds(s, 10 * locked);
                Dictionary<int, float> baseAttrs = AttrText(vo.baseAttr);
                List<int> ids = baseAttrs.Count > 0 ? baseAttrs.Keys.ToList() : new List<int> { 1, 3, 4, 5 };
                ItemEnchantVo limit = Tables.Find<ItemEnchantVo>("itemEnchantLv_conf", v => v.lv == vo.useLv / 10);
                var limits = new Dictionary<int, float>();
                foreach (var p in Tables.Pairs(limit?.attrLimit)) limits[p.Key] = p.Value;
                int lines = Math.Max(1, Math.Min(4, vo.quality));
                for (int i = 1; i <= lines; i++)
                {
                    Proto_baptise_attr line = item.baptiseAttr.FirstOrDefault(a => a.pos == i);
                    if (line == null) item.baptiseAttr.Add(line = new Proto_baptise_attr { pos = (sbyte)i });
                    if (line.lock_stat == 1) continue;
                    line.id = (sbyte)ids[Random.Shared.Next(ids.Count)];
                    float top = limits.TryGetValue(line.id, out float l) ? l : baseAttrs.TryGetValue(line.id, out float b) ? b : 10;
                    line.val = (float)Math.Max(1, Math.Round(top * (0.1 + 0.9 * Random.Shared.NextDouble())));
                }
                Bind(item);
                SendChanges(s, new List<Proto_detailItemInfo> { item });
                var reply = new Proto_S2C_Bag_RetBaptise { roleId = r.id, pos = item.pos };
                reply.baptiseAttr.AddRange(item.baptiseAttr);
                s.Send(reply);
            });
            OnRole<Proto_C2S_Bag_ReqBaptiseLock>((s, r, m) =>
            {
                Proto_detailItemInfo item = AnyItem(r, m.pos);
                if (item == null) { Error(s, m, 271); return; }
                Proto_baptise_attr line = item.baptiseAttr.FirstOrDefault(a => a.pos == m.location);
                if (line == null) { Error(s, m, 301); return; }
                line.lock_stat = (sbyte)(m.lock_stat != 0 ? 1 : 0);
                SendChanges(s, new List<Proto_detailItemInfo> { item });
                s.Send(new Proto_S2C_Bag_RetBaptiseLock { location = m.location, lock_stat = line.lock_stat });
            });

            OnRole<Proto_C2S_Bag_ReqSlot>((s, r, m) =>
            {
                Proto_detailItemInfo item = AnyItem(r, m.pos);
                Item vo = item == null ? null : ItemVo(item.protoId);
                if (vo == null) { Error(s, m, 271); return; }
                if (m.embedPos < 1 || m.embedPos > Math.Min(5, vo.slot)) { Error(s, m, 294); return; }
                if (Slot(item, m.embedPos) >= 0) { Error(s, m, 297); return; }
                // itemSlot_conf: the stones a hole costs by its position; without the table one stone 3003 (the stone
                // the client's inlay red point counts).
                bool table = Tables.Rows<ItemSlotVo>("itemSlot_conf").Count > 0;
                ItemSlotVo cost = Tables.Find<ItemSlotVo>("itemSlot_conf", v => v.pos == m.embedPos);
                if (table && cost == null) { Error(s, m, 295); return; }
                int stone = cost != null ? cost.protoId : 3003, num = cost != null ? cost.num : 1;
                if (CountItem(r, stone) < num) { Error(s, m, 300); return; }
                var changes = new List<Proto_detailItemInfo>();
                TakeItem(r, stone, num, changes);
                SetSlot(item, m.embedPos, 0);
                Bind(item);
                changes.Add(item);
                SendChanges(s, changes);
                s.Send(new Proto_S2C_Bag_RetSlot { ret = 1 });
            });
            OnRole<Proto_C2S_Bag_ReqGemEmbedUp>((s, r, m) =>
            {
                Proto_detailItemInfo item = AnyItem(r, m.pos);
                Item vo = item == null ? null : ItemVo(item.protoId);
                if (vo == null) { Error(s, m, 271); return; }
                if (m.embedPos < 1 || m.embedPos > Math.Min(5, vo.slot)) { Error(s, m, 282); return; }
                if (Slot(item, m.embedPos) < 0) { Error(s, m, 299); return; }
                if (Slot(item, m.embedPos) > 0) { Error(s, m, 282); return; }
                Proto_detailItemInfo gem = BagItem(r, m.gemPos);
                Item gemVo = gem == null ? null : ItemVo(gem.protoId);
                if (gemVo == null) { Error(s, m, 271); return; }
                // A gem is an item of label 2 (BagModel.SelectGemstoneFromBag); one of each kind (subType) per item.
                bool clash = Enumerable.Range(1, 5).Select(i => Slot(item, i)).Where(g => g > 0).Any(g => ItemVo(g)?.subType == gemVo.subType);
                if (gemVo.label != 2 || clash) { Error(s, m, 284); return; }
                var changes = new List<Proto_detailItemInfo>();
                TakeAt(r, gem, 1, changes);
                SetSlot(item, m.embedPos, gemVo.protoId);
                Bind(item);
                changes.Add(item);
                SendChanges(s, changes);
                s.Send(new Proto_S2C_Bag_RetGemEmbedUp { ret = 1 });
                if (item.pos > 1000) SendAttrs(s);
            });
            OnRole<Proto_C2S_Bag_ReqGemEmbedDown>((s, r, m) =>
            {
                Proto_detailItemInfo item = AnyItem(r, m.pos);
                int gem = item == null ? 0 : Slot(item, m.embedPos);
                if (item == null) { Error(s, m, 271); return; }
                if (gem <= 0) { Error(s, m, 282); return; }
                if (!CanAdd(r, new[] { new KeyValuePair<int, int>(gem, 1) })) { Error(s, m, 270); return; }
                var changes = new List<Proto_detailItemInfo>();
                SetSlot(item, m.embedPos, 0);
                changes.Add(item);
                AddItem(r, gem, 1, changes);
                SendChanges(s, changes);
                s.Send(new Proto_S2C_Bag_RetGemEmbedDown { ret = 1 });
                if (item.pos > 1000) SendAttrs(s);
            });

            OnRole<Proto_C2S_Bag_ItemMelt>((s, r, m) =>
            {
                var changes = new List<Proto_detailItemInfo>();
                int code = Melt(s, m.pos, changes);
                if (code != 0) Error(s, m, code);
            });
            OnRole<Proto_C2S_Bag_ItemBetchMelt>((s, r, m) =>
            {
                var reply = new Proto_S2C_Bag_ItemBetchMelt();
                var changes = new List<Proto_detailItemInfo>();
                foreach (short pos in m.pos.Distinct())
                    if (Melt(s, pos, changes) == 0) reply.pos.Add(pos);
                s.Send(reply);
            });
            OnRole<Proto_C2S_Bag_ReqCombine>((s, r, m) =>
            {
                // The gem's item_conf recipeId (else composeId) names its itemRecipe_conf row: materials src, money,
                // and the gem made (tarId); num combines at once.
                Item vo = ItemVo(m.protoId);
                int recipeId = vo == null ? 0 : vo.recipeId != 0 ? vo.recipeId : vo.composeId;
                ItemRecipeVo recipe = Tables.Find<ItemRecipeVo>("itemRecipe_conf", v => v.recipeId == recipeId);
                if (recipe == null) { Error(s, m, 274); return; }
                if (m.num <= 0) { Error(s, m, 283); return; }
                if (Make(s, m, Tables.Pairs(recipe.src), Tables.Pairs(recipe.money), recipe.tarId, m.num))
                    s.Send(new Proto_S2C_Bag_RetCombine { ret = 1 });
            });
            OnRole<Proto_C2S_Bag_ReqEquipCombine>((s, r, m) =>
            {
                EquipCombineVo recipe = Tables.Find<EquipCombineVo>("itemEquipCombine_conf", v => v.itemId == m.protoId);
                if (recipe == null) { Error(s, m, 274); return; }
                if (Make(s, m, Tables.Pairs(recipe.src), Tables.Pairs(recipe.money), recipe.itemId, 1))
                    s.Send(new Proto_S2C_Bag_RetEquipCombine { ret = 1 });
            });
            OnRole<Proto_C2S_Bag_ReqFashionInfo>((s, r, m) => s.Send(FashionInfo(r)));
            OnRole<Proto_C2S_Bag_ReqShiftFashion>((s, r, m) =>
            {
                if (m.itemId != 0 && !r.fashions.Contains(m.itemId)) { Error(s, m, 271); return; }
                r.fashion = m.itemId;
                s.Send(new Proto_S2C_Bag_RetShiftFashion { itemId = r.fashion });
                SendAttrs(s);
                var look = new Proto_S2C_Scene_Update_avatar { roleId = r.id, avatar = Avatar(r) };
                foreach (Session o in Others(s).Append(s)) o.Send(look);
            });

            InitTrade();
        }

        // ---- the consignment market (13) ----

        void InitTrade()
        {
            OnRole<Proto_C2S_Trade_Req_onsale_price>((s, r, m) =>
            {
                Proto_detailItemInfo item = BagItem(r, m.pos);
                if (item == null) { Error(s, m, 702); return; }
                if (item.bind != 0) { Error(s, m, 292); return; }
                // The asking price the client proposes: item_conf price ("bound diamonds,gold", or gold alone), else
                // ten times what the item sells to the shop for (plain).
                Item vo = ItemVo(item.protoId);
                float[] price = Tables.Numbers(vo?.price);
                int gold = price.Length >= 2 ? (int)price[1] : price.Length == 1 ? (int)price[0] : 10 * Math.Max(1, vo?.gold ?? 1);
                s.Send(new Proto_S2C_Trade_Ret_req_onsale_price { pos = m.pos, bindGold = price.Length >= 2 ? (int)price[0] : 0, gold = gold });
            });
            OnRole<Proto_C2S_Trade_Push_onsale>((s, r, m) =>
            {
                Proto_detailItemInfo item = BagItem(r, m.pos);
                if (item == null) { Error(s, m, 702); return; }
                if (item.bind != 0) { Error(s, m, 292); return; }
                if (m.saleNum <= 0 || m.saleNum > item.stack) { Error(s, m, 704); return; }
                if (m.gold < 0 || m.bindGold < 0 || m.gold + m.bindGold <= 0) { Error(s, m, 703); return; }
                if (market.Count(l => l.sellerId == r.id) >= TRADE_LOTS) { Error(s, m, 701); return; }
                Proto_detailItemInfo sold = Copy(item);
                sold.stack = m.saleNum;
                var changes = new List<Proto_detailItemInfo>();
                TakeAt(r, item, m.saleNum, changes);
                SendChanges(s, changes);
                market.Add(new TradeLot { uid = ++m_nextLotUid, sellerId = r.id, item = sold, bindGold = m.bindGold, gold = m.gold, time = Now });
                s.Send(new Proto_S2C_Trade_Ret_push_onsale { ret = 1 });
            });
            OnRole<Proto_C2S_Trade_Req_player_trade>((s, r, m) =>
            {
                var reply = new Proto_S2C_Trade_Ret_player_trade();
                reply.itemDetail.AddRange(market.Where(l => l.sellerId == r.id).Select(l => new Proto_tradeItemInfo { uid = l.uid }));
                s.Send(reply);
            });
            OnRole<Proto_C2S_Trade_Pull_offsale>((s, r, m) =>
            {
                TradeLot lot = market.FirstOrDefault(l => l.uid == m.uid && l.sellerId == r.id);
                if (lot == null) { Error(s, m, 702); return; }
                market.Remove(lot);
                SendMail(r, "寄售下架", lot.item.protoId.ToString(), new List<Proto_p_mail_attachment_info>
                {
                    new Proto_p_mail_attachment_info { itemId = lot.item.protoId, itemNum = lot.item.stack }
                });
                s.Send(new Proto_S2C_Trade_Ret_pull_offsale { ret = 1, uid = lot.uid });
            });
            OnRole<Proto_C2S_Trade_Req_onsale>((s, r, m) =>
            {
                // Filters by item level and quality when given; sort 2 puts the dearest first, any other the
                // cheapest; pages of TRADE_PAGE from 1.
                IEnumerable<TradeLot> lots = market.Where(l =>
                {
                    Item vo = ItemVo(l.item.protoId);
                    return (m.useLv <= 0 || vo?.useLv == m.useLv) && (m.quality <= 0 || vo?.quality == m.quality);
                });
                lots = m.sortType == 2 ? lots.OrderByDescending(l => l.gold + l.bindGold) : lots.OrderBy(l => l.gold + l.bindGold);
                var reply = new Proto_S2C_Trade_Ret_onsale { realGold = r.realGold, gold = r.gold };
                reply.itemDetail.AddRange(lots.Skip(Math.Max(0, m.page - 1) * TRADE_PAGE).Take(TRADE_PAGE).Select(l => new Proto_tradeItemInfo { uid = l.uid }));
                s.Send(reply);
            });
            OnRole<Proto_C2S_Trade_Req_trade_buy>((s, r, m) =>
            {
                // Trade type 1 pays the gold price, the others the diamond price; the buyer's item and the seller's
                // money come by mail.
                TradeLot lot = market.FirstOrDefault(l => l.uid == m.uid);
                if (lot == null || lot.sellerId == r.id) { Error(s, m, 702); return; }
                bool withGold = m.tradeType == 1;
                int price = withGold ? lot.gold : lot.bindGold;
                if (price <= 0) { Error(s, m, 703); return; }
                if (withGold ? !Pay(s, GOLD, price) : !PayDiamonds(s, price)) { Error(s, m, withGold ? 401 : 402); return; }
                market.Remove(lot);
                SendMail(r, "寄售购买", lot.item.protoId.ToString(), new List<Proto_p_mail_attachment_info>
                {
                    new Proto_p_mail_attachment_info { itemId = lot.item.protoId, itemNum = lot.item.stack }
                });
                if (roles.TryGetValue(lot.sellerId, out Role seller))
                    SendMail(seller, "寄售售出", lot.item.protoId.ToString(), new List<Proto_p_mail_attachment_info>
                    {
                        new Proto_p_mail_attachment_info { itemId = withGold ? GOLD : DIAMOND, itemNum = price }
                    });
                s.Send(new Proto_S2C_Trade_Ret_trade_buy { ret = 1 });
            });
        }

        // ---- items ----

        public static Item ItemVo(int protoId)
        {
            if (s_items == null)
            {
                var items = new Dictionary<int, Item>();
                foreach (Item vo in Tables.Rows<Item>("item_conf")) items[vo.protoId] = vo;
                s_items = items;
            }
            return s_items.TryGetValue(protoId, out Item item) ? item : null;
        }

        static int MaxStack(int protoId)
        {
            Item vo = ItemVo(protoId);
            return vo != null && vo.maxStack > 0 ? vo.maxStack : 1;
        }

        static Proto_detailItemInfo BagItem(Role r, int pos) => r.bag.FirstOrDefault(i => i.pos == pos);
        static Proto_detailItemInfo Equip(Role r, int pos) => r.equips.FirstOrDefault(i => i.pos == pos);
        static Proto_detailItemInfo AnyItem(Role r, int pos) => pos > 1000 ? Equip(r, pos) : BagItem(r, pos);
        static Proto_detailItemInfo Gone(int pos) => new Proto_detailItemInfo { pos = (short)pos };
        static int CountItem(Role r, int protoId) => r.bag.Where(i => i.protoId == protoId).Sum(i => i.stack);

        static int FreePos(Role r)
        {
            for (int pos = 1; pos <= BAG_SIZE; pos++)
                if (BagItem(r, pos) == null) return pos;
            return 0;
        }

        /// <summary>A new item as the tables make it: bound when item_conf bind is 1, its item_conf holes closed (-1).</summary>
        static Proto_detailItemInfo NewItem(Role r, int protoId, int stack, int pos)
        {
            Item vo = ItemVo(protoId);
            int holes = vo?.slot ?? 0;
            return new Proto_detailItemInfo
            {
                pos = (short)pos, protoId = protoId, stack = (short)stack, roleId = r.id, bind = (sbyte)(vo?.bind == 1 ? 1 : 0),
                slot1 = holes >= 1 ? -1 : 0, slot2 = holes >= 2 ? -1 : 0, slot3 = holes >= 3 ? -1 : 0, slot4 = holes >= 4 ? -1 : 0, slot5 = holes >= 5 ? -1 : 0
            };
        }

        static Proto_detailItemInfo Copy(Proto_detailItemInfo item)
        {
            var copy = new Proto_detailItemInfo
            {
                pos = item.pos, isBrief = item.isBrief, protoId = item.protoId, stack = item.stack, roleId = item.roleId, bind = item.bind, slv = item.slv,
                slot1 = item.slot1, slot2 = item.slot2, slot3 = item.slot3, slot4 = item.slot4, slot5 = item.slot5, star = item.star
            };
            copy.enchantAttr.AddRange(item.enchantAttr);
            copy.baptiseAttr.AddRange(item.baptiseAttr);
            return copy;
        }

        /// <summary>Whether the bag has room for these items (ids below 100 are money and take none); freed counts
        /// positions about to be emptied.</summary>
        static bool CanAdd(Role r, IEnumerable<KeyValuePair<int, int>> items, int freed = 0)
        {
            int need = 0;
            foreach (var g in items.Where(g => g.Key >= 100).GroupBy(g => g.Key))
            {
                int num = g.Sum(p => p.Value), max = MaxStack(g.Key);
                num -= r.bag.Where(i => i.protoId == g.Key).Sum(i => Math.Max(0, max - i.stack));
                if (num > 0) need += (num + max - 1) / max;
            }
            return need <= BAG_SIZE - r.bag.Count + freed;
        }

        /// <summary>Puts items in the bag, topping up stacks first (the caller has checked the room).</summary>
        static void AddItem(Role r, int protoId, int num, List<Proto_detailItemInfo> changes)
        {
            int max = MaxStack(protoId);
            foreach (Proto_detailItemInfo item in r.bag.Where(i => i.protoId == protoId && i.stack < max).OrderBy(i => i.pos))
            {
                int moved = Math.Min(num, max - item.stack);
                item.stack += (short)moved;
                num -= moved;
                Changed(changes, item);
                if (num == 0) return;
            }
            while (num > 0)
            {
                int pos = FreePos(r);
                if (pos == 0) return;
                var item = NewItem(r, protoId, Math.Min(num, max), pos);
                num -= item.stack;
                r.bag.Add(item);
                Changed(changes, item);
            }
        }

        /// <summary>Takes a number of one kind from the bag, smallest stacks first (the caller has counted them).</summary>
        static void TakeItem(Role r, int protoId, int num, List<Proto_detailItemInfo> changes)
        {
            foreach (Proto_detailItemInfo item in r.bag.Where(i => i.protoId == protoId).OrderBy(i => i.stack).ToList())
            {
                if (num <= 0) return;
                int taken = Math.Min(num, item.stack);
                TakeAt(r, item, taken, changes);
                num -= taken;
            }
        }

        static void TakeAt(Role r, Proto_detailItemInfo item, int num, List<Proto_detailItemInfo> changes)
        {
            item.stack -= (short)num;
            if (item.stack > 0) { Changed(changes, item); return; }
            r.bag.Remove(item);
            changes.RemoveAll(c => c.pos == item.pos);
            changes.Add(Gone(item.pos));
        }

        static void Changed(List<Proto_detailItemInfo> changes, Proto_detailItemInfo item)
        {
            changes.RemoveAll(c => c.pos == item.pos);
            changes.Add(item);
        }

        static void SendChanges(Session s, List<Proto_detailItemInfo> changes)
        {
            if (changes.Count == 0) return;
            var msg = new Proto_S2C_Bag_ItemPosChange();
            msg.itemList.AddRange(changes);
            s.Send(msg);
        }

        /// <summary>Gives items and money (ids below 100, experience 8) with the float text of each item; false, giving
        /// nothing, when the bag has no room.</summary>
        bool Grant(Session s, IEnumerable<KeyValuePair<int, int>> gains)
        {
            var list = gains.Where(g => g.Value > 0).ToList();
            if (!CanAdd(s.role, list)) return false;
            var changes = new List<Proto_detailItemInfo>();
            foreach (var g in list.Where(g => g.Key >= 100)) AddItem(s.role, g.Key, g.Value, changes);
            SendChanges(s, changes);
            foreach (var g in list)
            {
                if (g.Key < 100) Gain(s, g.Key, g.Value);
                else s.Send(new Proto_S2C_Bag_ItemFloat { protoId = g.Key, num = (short)g.Value });
            }
            return true;
        }

        /// <summary>Items with item_conf bind 2 bind to the role when worked on.</summary>
        static void Bind(Proto_detailItemInfo item)
        {
            if (ItemVo(item.protoId)?.bind == 2) item.bind = 1;
        }

        static int Slot(Proto_detailItemInfo item, int i)
        {
            switch (i)
            {
                case 1: return item.slot1;
                case 2: return item.slot2;
                case 3: return item.slot3;
                case 4: return item.slot4;
                case 5: return item.slot5;
                default: return -1;
            }
        }

        static void SetSlot(Proto_detailItemInfo item, int i, int value)
        {
            switch (i)
            {
                case 1: item.slot1 = value; break;
                case 2: item.slot2 = value; break;
                case 3: item.slot3 = value; break;
                case 4: item.slot4 = value; break;
                case 5: item.slot5 = value; break;
            }
        }

        /// <summary>Melts a piece of equipment in the bag into its item_conf meltStone items and meltMoney money;
        /// the error code, or 0.</summary>
        int Melt(Session s, int pos, List<Proto_detailItemInfo> changes)
        {
            Role r = s.role;
            Proto_detailItemInfo item = BagItem(r, pos);
            Item vo = item == null ? null : ItemVo(item.protoId);
            if (vo == null) return 271;
            if (vo.equipPos <= 1000) return 286;
            if (vo.equipPos == 1009 || vo.equipPos == 1010) return 289;  // guns are not melted
            var stones = Tables.Pairs(vo.meltStone).Select(p => new KeyValuePair<int, int>(p.Key, p.Value * item.stack)).ToList();
            var money = Tables.Pairs(vo.meltMoney).Select(p => new KeyValuePair<int, int>(p.Key, p.Value * item.stack)).ToList();
            if (!CanAdd(r, stones, 1)) return 270;
            var local = new List<Proto_detailItemInfo>();
            TakeAt(r, item, item.stack, local);
            SendChanges(s, local);
            Grant(s, stones.Concat(money));
            return 0;
        }

        /// <summary>Makes num of an item from materials and money; sends the error and returns false when short.</summary>
        bool Make(Session s, ProtoBase request, List<KeyValuePair<int, int>> src, List<KeyValuePair<int, int>> money, int made, int num)
        {
            Role r = s.role;
            if (src.Any(p => CountItem(r, p.Key) < p.Value * num)) { Error(s, request, 276); return false; }
            if (money.Any(p => Money(r, p.Key) < p.Value * num)) { Error(s, request, 400); return false; }
            int freed = src.Where(p => CountItem(r, p.Key) == p.Value * num).Sum(p => r.bag.Count(i => i.protoId == p.Key));
            if (!CanAdd(r, new[] { new KeyValuePair<int, int>(made, num) }, freed)) { Error(s, request, 270); return false; }
            var changes = new List<Proto_detailItemInfo>();
            foreach (var p in src) TakeItem(r, p.Key, p.Value * num, changes);
            SendChanges(s, changes);
            foreach (var p in money) Pay(s, p.Key, p.Value * num);
            Grant(s, new[] { new KeyValuePair<int, int>(made, num) });
            return true;
        }

        static Proto_S2C_Bag_RetFashionInfo FashionInfo(Role r)
        {
            var info = new Proto_S2C_Bag_RetFashionInfo { showItemId = r.fashion };
            info.itemId.AddRange(r.fashions);
            return info;
        }
    }
}
