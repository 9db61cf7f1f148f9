/*
 * Tests that drive the role, bag, item, equipment, fashion, red-point and vigour flows through
 * ProtoRequest calls on a SystemsGame built for a fresh account and disposed at the end of each
 * test. Each test follows the same order. It subscribes with g.Events before acting, so that the
 * events raised by the request are caught. It then acts through ProtoRequest, g.Give, g.Money or
 * g.Console. Finally it waits with RunUntil or g.Request before checking DataEntry's models, the
 * Lua event names from g.LuaEvents and the UI. Error answers come back as codes through g.ErrorOf.
 */
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Role, bag, items and equipment: each request goes through ProtoRequest from the running client, the
// server stand-in answers, and the registered handler leaves the models in the right state and raises its events.
// Items: 10004 helmet (slot 1001, base hp 80 / def 8, binds when worked on, melts into two 30001), 30001 strengthen
// stone, 30002 gem (attack 10; three make a 30004), 30003 star stone, 20001 potion, 40001 fashion.
[Collection("Game")]
public class RoleBagTests
{
    /// <summary>
    /// Expression-bodied, so DataEntry.roleModel is read on every access and each test sees the
    /// model of its own SystemsGame rather than one cached by an earlier test.
    /// </summary>
    static RoleModel Role => DataEntry.roleModel;
    static int RoleId => DataEntry.roleModel.RoleId;
    /// <summary>
    /// Looked up again on every access, so after a scene change it returns the main role of the
    /// scene now current.
    /// </summary>
    static EntityMainRole MainRole => SceneController.Instance.CurrentScene.mainRole;

    [Fact]
    public void MoneyExperienceAndLevelReachTheRoleWithTheirEventsAndTips()
    {
        using (var g = new SystemsGame("grower"))
        {
            // Both listeners are made before any change, so each collection holds only what this
            // test's money and experience raise.
            var money = g.Events(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_MONEY);
            var levels = g.Events(CSharpGameEvent.C2C_ROLE_EVENT_UPDATE_LV);
            // The update's newValue is 500 after adding 500, so a new account starts with no gold.
            g.Money(MoneyType.GOLD, 500);
            Assert.Equal(500, ((LuaEventParams.RoleMoneyUpdateEventParam)money.Last()).newValue);
            Assert.Contains(QuickTips.Showing, t => t.text == "金币+500");

            // 150 experience takes level 1 (100 to leave) to level 2 with 50 over; the level brings its vigour,
            // attributes and battle score, and the 'use now' rescan of the bag weighs the helmet in it.
            g.Give(10004);
            // Read before the haste buff and the level-up, so the later check can require the
            // buffed speed of 1.5 times this value to survive the level's attribute refresh.
            float speed = MainRole.GetAttribute(RoleConst.ATTR_SPEED);
            MainRole.RoleUseBuff(1, 0);  // haste: speed +50%
            // Current HP is set 100 below the maximum so the level-up shows whether HP is raised
            // by the gain or reset to full. With a new maximum of 1320, current HP ends at 1220,
            // still 100 short.
            MainRole.UpdateAttribute(RoleConst.ATTR_HP, -100, 0);
            // g.Console waits on the predicate, so the asserts below read a model that already
            // holds level 2 and a final HP of 1320.
            g.Console("$$add_money 8 150", () => Role.Lv == 2 && Role.GetAttrFinal(1) == 1320);
            // The main role in the city takes the level's HP at once: its HP raised by the maximum's gain, the haste kept.
            Assert.Equal(new[] { 1320f, 1220f }, new[] { MainRole.GetAttribute(1), MainRole.GetAttribute(2) });
            Assert.Equal(speed * 1.5f, MainRole.GetAttribute(RoleConst.ATTR_SPEED), 3);
            Assert.Equal(50, Role.Exp);
            Assert.Equal(2, ((LuaEventParams.RoleLvUpdateEventParam)levels.Single()).newLv);
            Assert.Equal(110, Role.GetMoneyValue(MoneyType.VIGOUR));
            // g.Role's battle score is compared with the client model's, so the score the client
            // shows is the one the server counted, helmet included.
            Assert.Equal(g.Role.btscore, Role.Btscore);
            var lua = g.LuaEvents();
            Assert.Contains("C2L_ROLE_EVENT_UPDATE_LV", lua);
            Assert.Contains("C2L_SHOW_SIGNIN_ICON", lua);  // the sign-in icon shows from its function's level
        }
    }

    [Fact]
    public void AnErrorAnswerShowsItsTextAndHidesTheLoadingMask()
    {
        using (var g = new SystemsGame("mistaken"))
        {
            GameObject mask = GameObject.Find("UGUIRootCanvas/LoadingMask");
            var errors = g.Events(CSharpGameEvent.GLOBAL_ERROR_CODE_BROADCAST);
            // g.ErrorOf returns the code of the error answer. The mask and tip checks then show
            // that the error path hides the loading mask and shows one tip per error.
            Assert.Equal(271, g.ErrorOf(() => ProtoRequest.BagUseItem(50, 1)));
            Assert.False(mask.activeSelf);
            Assert.Single(errors);
            // The expected text is built from ProtoErrorMap plus an appended "!", so the test
            // follows the mapped wording for code 271 instead of fixing it.
            Assert.Contains(QuickTips.Showing, t => t.text == Singleton<ProtoErrorMap>.Instance.GetErrorMsg(271) + "!");
        }
    }

    [Fact]
    public void SkillsAreListedAndUpgradedWithinTheirLevelRule()
    {
        using (var g = new SystemsGame("skiller"))
        {
            Assert.Equal(1, DataEntry.skillRoleModel.GetRoleSkillInfo(101).lv);
            // skill_conf: level 1 of 101 asks role level 1 and no gold for the next level; level 2 asks role level 3.
            Assert.Contains(DataEntry.skillRoleModel.GetCanUpgradeRoleSkillList(), s => s.skillId == 101);
            // After this upgrade, level 2 needs role level 3 while the role is at 1. So 101 leaves
            // the upgradable list, a second request is refused with 113, and the skill stays at
            // level 2.
            g.Request<Proto_S2C_Role_RetRoleSkillUp>(ProtoMap.ID_S2C_Role_RetRoleSkillUp, () => ProtoRequest.RequestRoleSkillUp(101));
            Assert.Equal(2, DataEntry.skillRoleModel.GetRoleSkillInfo(101).lv);
            Assert.Contains("C2L_SKILL_UP_RESULT", g.LuaEvents());
            Assert.DoesNotContain(DataEntry.skillRoleModel.GetCanUpgradeRoleSkillList(), s => s.skillId == 101);
            Assert.Equal(113, g.ErrorOf(() => ProtoRequest.RequestRoleSkillUp(101)));
            Assert.Equal(2, DataEntry.skillRoleModel.GetRoleSkillInfo(101).lv);
        }
    }

    [Fact]
    public void BagItemsAreUsedSoldAndTidied()
    {
        using (var g = new SystemsGame("bagger"))
        {
            // A potion puts its item_conf buff (objId 4, HP over time) on the main role; a helmet is not used up.
            short potions = g.Give(20001, 5);
            // Subscribed after the gives, so only the updates from using and failing to use are
            // collected.
            var updated = g.Events(CSharpGameEvent.C2C_BAG_EVENT_UPDATE_ITEM);
            float half = MainRole.GetAttribute(1) / 2;
            // Halving current HP leaves room for the potion's heal-over-time buff to show as HP
            // rising above half.
            MainRole.SetAttibute(2, half);
            // Using 2 of the 5 potions leaves 3, which is what the RunUntil predicate waits for.
            ProtoRequest.BagUseItem(potions, 2);
            Assert.True(g.Game.RunUntil(() => Role.GetBagItemNumById(20001) == 3 && MainRole.GetAttribute(2) > half));
            short helmet = g.Give(10004);
            // The helmet cannot be used up, so the answer is error 303 and the bag still holds one
            // helmet.
            Assert.Equal(303, g.ErrorOf(() => ProtoRequest.BagUseItem(helmet, 1)));
            Assert.Equal(1, Role.GetBagItemNumById(10004));
            // Assert.Same checks reference identity: the last update event carries the very object
            // the role model stores at that position.
            Assert.Same(Role.GetBagItemByPos(potions), updated.Last());
            Assert.Equal(3, DataEntry.bagModel.GetBagItemInfo(potions).stack);

            // Selling takes the whole stack for its item_conf gold (10 a piece).
            ProtoRequest.BagSellItem(potions);
            // Three potions at 10 gold each give 30, and the whole stack leaves its position.
            Assert.True(g.Game.RunUntil(() => Role.GetBagItemByPos(potions) == null && Role.GetMoneyValue(MoneyType.GOLD) == 30));
            Assert.Null(DataEntry.bagModel.GetBagItemInfo(potions));

            // Tidying lays the bag out again from position 1: the helmet (order 5) before the stones (order 10).
            g.Give(30001, 2);
            // Subscribed only now so that the bag-info event counted comes from the tidy, not from
            // the gives.
            var tidied = g.Events(CSharpGameEvent.C2C_BAG_EVENT_BAG_INFO);
            ProtoRequest.BagTidyBag();
            Assert.True(g.Game.RunUntil(() => tidied.Count > 0));
            Assert.Equal(10004, Role.GetBagItemByPos(1).protoId);
            Assert.Equal(30001, DataEntry.bagModel.GetBagItemInfo(2).protoId);
            // With the potions sold, the bag holds only the helmet at position 1 and the two
            // stones together at position 2, so there are two entries.
            Assert.Equal(2, Role.BagDetail.Count);
            Assert.Contains("C2L_BAG_TIDY_BAG", g.LuaEvents());
        }
    }

    [Fact]
    public void EquipmentGoesOnAndOffAndItsAttributesAreSummed()
    {
        using (var g = new SystemsGame("wearer"))
        {
            short pos = g.Give(10004);
            // The final HP is taken before equipping, so wearing must add exactly the helmet's
            // base 80 and taking it off must restore this value.
            float hp = Role.GetAttrFinal(1);
            ProtoRequest.ReqEquipUp(pos, RoleId);
            Assert.True(g.Game.RunUntil(() => Role.GetEquip(1001) != null && Role.GetAttrFinal(1) == hp + 80));
            // Wearing moves the item out of the bag, so its old position is empty.
            Assert.Null(Role.GetBagItemByPos(pos));
            Assert.Contains("C2L_EQUIP_EVENT_EQUIP_UP", g.LuaEvents());

            ProtoRequest.ReqEquipDown(1001, RoleId);
            Assert.True(g.Game.RunUntil(() => Role.GetEquip(1001) == null && Role.GetAttrFinal(1) == hp));
            // Single requires exactly one helmet back in the bag after taking it off.
            Assert.Equal(10004, Role.GetBagItemsById(10004).Single().protoId);
            Assert.Contains("C2L_EQUIP_EVENT_EQUIP_DOWN", g.LuaEvents());
            // Slot 1009 has nothing worn, so taking it off is refused with 304.
            Assert.Equal(304, g.ErrorOf(() => ProtoRequest.ReqEquipDown(1009, RoleId)));
        }
    }

    [Fact]
    public void MeltingOneOrManyGivesTheirStonesAndMoney()
    {
        using (var g = new SystemsGame("melter"))
        {
            // Three helmets are given; melting the one at the returned position gives two 30001
            // and 50 gold from a starting 0.
            short first = g.Give(10004, 3);
            ProtoRequest.ReqItemMelt(first, RoleId);
            Assert.True(g.Game.RunUntil(() => Role.GetBagItemNumById(30001) == 2 && Role.GetMoneyValue(MoneyType.GOLD) == 50));
            Assert.Equal(2, Role.GetBagItemNumById(10004));

            // The positions of the two helmets left are collected in bag order and sent as a Lua
            // array for the batch melt.
            List<short> rest = Role.GetBagItemsById(10004).Select(i => i.pos).ToList();
            var melted = g.Request<Proto_S2C_Bag_ItemBetchMelt>(ProtoMap.ID_S2C_Bag_ItemBetchMelt,
                () => ProtoRequest.ReqBatchMelt(SystemsGame.LuaArray(rest[0], rest[1])));
            // The batch answer lists the melted positions in the order they were sent.
            Assert.Equal(rest, melted.pos);
            Assert.Equal(0, Role.GetBagItemNumById(10004));
            // Worked totals: 2 + 2 × 2 = 6 stones, and gold 50 + 2 × 50 = 150.
            Assert.Equal(6, Role.GetBagItemNumById(30001));
            Assert.Equal(150, Role.GetMoneyValue(MoneyType.GOLD));
            // m_itemList may hold null entries, so the check skips them and only requires that no
            // helmet entry is left behind.
            Assert.DoesNotContain(DataEntry.bagModel.m_itemList.Values, i => i != null && i.protoId == 10004);
        }
    }

    [Fact]
    public void AnotherRolesItemTipIsShownButNotStoredInOnesOwnBag()
    {
        using (var g = new SystemsGame("looker"))
        using (var other = new Peer(g.Game, "shown"))
        {
            // The peer gets its helmet through a console command sent as world chat, and the wait
            // reads the server's record of the peer's bag.
            other.Send(new Proto_C2S_Chat_Send_channel_chat { channel_type = ChatModel.MSG_TYPE_WORLD, msg_content = "$$add_item 10004 1" });
            Assert.True(g.Game.RunUntil(() => g.World.roles[other.RoleId].bag.Count == 1));
            short mine = g.Give(20001);

            // Asks for the item at position 1 of the other role; the answer is shown through the
            // Lua detail event only.
            var tip = g.Request<Proto_S2C_Bag_RetItemInfo>(ProtoMap.ID_S2C_Bag_RetItemInfo, () => ProtoRequest.BagReqItem(1, other.RoleId));
            Assert.Equal(10004, tip.itemDetail.protoId);
            Assert.Contains("C2L_BAG_EVENT_DETAIL_ITEM", g.LuaEvents());
            // The player's own position still holds the potion and no helmet is counted, so the
            // other role's item was not written into this bag.
            Assert.Equal(20001, Role.GetBagItemByPos(mine).protoId);
            Assert.Equal(0, Role.GetBagItemNumById(10004));

            // One's own item comes back into one's own bag.
            g.Request<Proto_S2C_Bag_RetItemInfo>(ProtoMap.ID_S2C_Bag_RetItemInfo, () => ProtoRequest.BagReqItem(mine, RoleId));
            Assert.Equal(20001, Role.GetBagItemByPos(mine).protoId);
        }
    }

    [Fact]
    public void OtherPlayersInfoComesOneOrMany()
    {
        using (var g = new SystemsGame("asker"))
        using (var other = new Peer(g.Game, "answered"))
        {
            var info = g.Request<Proto_S2C_Role_RetRoleInfo>(ProtoMap.ID_S2C_Role_RetRoleInfo, () => ProtoRequest.ReqOthersInfo(other.RoleId));
            Assert.Equal("answered", info.roleName);
            Assert.Contains("C2L_OTHER_ROLE_INFO", g.LuaEvents());
            g.Request<Proto_S2C_Role_RetRoleInfoList>(ProtoMap.ID_S2C_Role_RetRoleInfoList,
                () => ProtoRequest.ReqOthersInfoList(new List<int> { other.RoleId, RoleId }));
            // m_strongerInfo keeps the order of the requested ids, the player's own role included.
            Assert.Equal(new[] { "answered", Role.Name }, DataEntry.friendModel.m_strongerInfo.Select(r => r.roleName));
        }
    }

    [Fact]
    public void FashionsAreListedAndWorn()
    {
        using (var g = new SystemsGame("dresser"))
        {
            short pos = g.Give(40001);
            // Using a fashion item answers with fashion info, makes the fashion active and takes
            // the item out of the bag.
            g.Request<Proto_S2C_Bag_RetFashionInfo>(ProtoMap.ID_S2C_Bag_RetFashionInfo, () => ProtoRequest.BagUseItem(pos, 1));
            Assert.True(DataEntry.fashionModel.IsActive(40001));
            Assert.Equal(0, Role.GetBagItemNumById(40001));
            float hp = Role.GetAttrFinal(1);
            g.Request<Proto_S2C_Bag_RetShiftFashion>(ProtoMap.ID_S2C_Bag_RetShiftFashion, () => DataEntry.fashionModel.ReqShiftFashion(40001));
            Assert.Equal(40001, DataEntry.fashionModel.GetCurrentFashionId());
            Assert.True(g.Game.RunUntil(() => Role.GetAttrFinal(1) == hp + 100));  // fashion_conf fashionAtt {1,100}
            Assert.Contains("C2L_SHIFT_FASHION", g.LuaEvents());
        }
    }

    [Fact]
    public void AFashionPutOnAndTakenOffChangesTheBodyTheWearerAndAnotherPlayerSee()
    {
        using (var g = new SystemsGame("dandy"))
        using (var onlooker = new Peer(g.Game, "onlooker"))
        {
            // The onlooker asks for its view first, so it receives the avatar updates the wearer's
            // changes cause.
            onlooker.Send(new Proto_C2S_Scene_Get_viewin());
            short pos = g.Give(40001);
            g.Request<Proto_S2C_Bag_RetFashionInfo>(ProtoMap.ID_S2C_Bag_RetFashionInfo, () => ProtoRequest.BagUseItem(pos, 1));
            // fashion_conf avatarId 1011 is the warrior's body in fashion 40001; with none worn, his career's body 1001.
            foreach (var (fashion, body) in new[] { (40001, 1011), (0, 1001) })
            {
                DataEntry.fashionModel.ReqShiftFashion(fashion);
                Assert.True(g.Game.RunUntil(() => MainRole.prefabId == body && Role.BodyPrefabId == body, 10f), "the wearer sees body " + MainRole.prefabId);
                // One update is read per shift, so the first body must arrive before the second.
                Proto_S2C_Scene_Update_avatar seen = onlooker.Receive<Proto_S2C_Scene_Update_avatar>(g.Game);
                Assert.Equal((RoleId, body), (seen.roleId, (int)seen.avatar.body));
            }
        }
    }

    [Fact]
    public void RedPointsLightTheMainViewGroupsTheServerNames()
    {
        using (var g = new SystemsGame("noticed"))
        {
            var on = g.Events(CSharpGameEvent.GLOBAL_MAINVIEW_REMINDER_ON);
            // The request is passed as a method group, and g.Request waits for its red-point
            // answer.
            g.Request<Proto_S2C_Role_RetNoticeRedInfo>(ProtoMap.ID_S2C_Role_RetNoticeRedInfo, ProtoRequest.On_C2S_Role_ReqNoticeRedInfo);
            // A new role can raise skill 101 for nothing (11039); it has no friends' news (11016) nor a full bag (11019).
            Assert.Contains(11039, on);
            Assert.DoesNotContain(11016, on);
            Assert.DoesNotContain(11019, on);
        }
    }

    [Fact]
    public void WornEquipmentIsHoledInlaidStrengthenedStarredAndBaptisedWithItsAttributesSummed()
    {
        using (var g = new SystemsGame("smith"))
        {
            ProtoRequest.ReqEquipUp(g.Give(10004), RoleId);
            Assert.True(g.Game.RunUntil(() => Role.GetEquip(1001) != null));
            g.Give(30001, 2);
            short gem = g.Give(30002, 2);
            g.Give(30003, 1);
            // Gold worked through: 1000 minus 100 for strengthen level 1 and 500 for star 1 leaves
            // 400.
            g.Money(MoneyType.GOLD, 1000);
            // Attack is taken before the gem and star, so their 10 + 5 can be checked as +15 and,
            // after the gem comes out, as +5.
            float attack = Role.GetAttrFinal(3);

            // A hole (itemSlot_conf: one gem) binds the helmet, so the rest goes without the binding question.
            g.Request<Proto_S2C_Bag_RetSlot>(ProtoMap.ID_S2C_Bag_RetSlot, () => ProtoRequest.On_C2S_Bag_ReqSlot(RoleId, 1001, 1));
            Assert.True(g.Game.RunUntil(() => Role.GetEquip(1001).slot1 == 0 && Role.GetEquip(1001).bind == 1));
            // Inlays the second 30002 at position gem into hole 1; the hole took the first one.
            g.Request<Proto_S2C_Bag_RetGemEmbedUp>(ProtoMap.ID_S2C_Bag_RetGemEmbedUp, () => ProtoRequest.ReqGemEmbedUp(RoleId, 1001, 1, gem));
            g.Request<Proto_S2C_Bag_RetItemStren>(ProtoMap.ID_S2C_Bag_RetItemStren, () => ProtoRequest.ReqItemStrength(RoleId, 1001));
            // The star-up has no answer of its own here; it is awaited through the item
            // position-change message.
            g.Request<Proto_S2C_Bag_ItemPosChange>(ProtoMap.ID_S2C_Bag_ItemPosChange, () => ProtoRequest.ReqItemStarUp(1001, RoleId));
            Assert.True(g.Game.RunUntil(() => Role.GetEquip(1001).star == 1));
            Proto_detailItemInfo helmet = Role.GetEquip(1001);
            Assert.Equal(new[] { 30002, 1 }, new[] { helmet.slot1, (int)helmet.slv });
            // Equality on the filtered list checks both the order slot, inlay, strength and that
            // the star-up raises no C2L_ITEM_ event.
            Assert.Equal(new[] { "C2L_ITEM_SLOT", "C2L_ITEM_INLAY", "C2L_ITEM_STRENGTH" }, g.LuaEvents().Where(e => e.StartsWith("C2L_ITEM_")));
            // Costs: the gems (hole, inlay), itemStrenLv_conf level 1 (100 gold, one 30001), itemStar_conf star 1 (500 gold, one 30003).
            Assert.Equal(0, Role.GetBagItemNumById(30002));
            Assert.Equal(1, Role.GetBagItemNumById(30001));
            Assert.Equal(0, Role.GetBagItemNumById(30003));
            Assert.Equal(400, Role.GetMoneyValue(MoneyType.GOLD));

            // The item's attributes as the tips count them: base hp 80 and def 8 raised 5% by level 1, attack 10 from
            // the gem and 5 from star 1; the role's attributes carry the same sums.
            UtilsExtends.CountAttrs(helmet, out var sums);
            // 80 × 1.05 = 84 and 8 × 1.05 = 8.4 at strengthen level 1; attack 10 + 5 = 15.
            Assert.Equal(84f, sums[1], 3);
            Assert.Equal(8.4f, sums[4], 3);
            Assert.Equal(15f, sums[3], 3);
            Assert.True(g.Game.RunUntil(() => Role.GetAttrFinal(3) == attack + 15));

            var baptised = g.Request<Proto_S2C_Bag_RetBaptise>(ProtoMap.ID_S2C_Bag_RetBaptise, () => ProtoRequest.ReqBaptise(RoleId, 1001));
            // Single requires the first baptise to yield exactly one attribute line, whose value
            // the stored equipment must match.
            Proto_baptise_attr line = baptised.baptiseAttr.Single();
            Assert.True(g.Game.RunUntil(() => Role.GetEquip(1001).baptiseAttr.Count == 1));
            Assert.Equal(line.val, Role.GetEquip(1001).baptiseAttr[0].val);
            Assert.Contains("C2L_ITEM_BAPTISE", g.LuaEvents());
            g.Request<Proto_S2C_Bag_RetBaptiseLock>(ProtoMap.ID_S2C_Bag_RetBaptiseLock, () => ProtoRequest.ReqBaptiseLock(RoleId, 1001, 1, 1));
            Assert.True(g.Game.RunUntil(() => Role.GetEquip(1001).baptiseAttr[0].lock_stat == 1));

            // Taking the gem out returns it to the bag (0 to 1) and leaves only the star's 5
            // attack on top of the starting value.
            g.Request<Proto_S2C_Bag_RetGemEmbedDown>(ProtoMap.ID_S2C_Bag_RetGemEmbedDown, () => ProtoRequest.ReqGemEmbedDown(RoleId, 1001, 1));
            Assert.True(g.Game.RunUntil(() => Role.GetBagItemNumById(30002) == 1 && Role.GetAttrFinal(3) == attack + 5));
            Assert.Equal(0, Role.GetEquip(1001).slot1);
        }
    }

    [Fact]
    public void StrengtheningTakesItsLevelsPriceOrNothing()
    {
        using (var g = new SystemsGame("miser"))
        {
            ProtoRequest.ReqEquipUp(g.Give(10004), RoleId);
            Assert.True(g.Game.RunUntil(() => Role.GetEquip(1001) != null));
            g.Give(30001, 2);
            // With 250 gold, level 1 costs 100 and leaves 150, short of level 2's 200.
            g.Money(MoneyType.GOLD, 250);
            // The gem pays for the hole, which binds the helmet so that strengthening needs no
            // confirmation.
            g.Give(30002);
            g.Request<Proto_S2C_Bag_RetSlot>(ProtoMap.ID_S2C_Bag_RetSlot, () => ProtoRequest.On_C2S_Bag_ReqSlot(RoleId, 1001, 1));  // binds it
            // Level 1 asks 100 gold and one stone; level 2 asks 200 gold and two stones (itemStrenLv_conf).
            g.Request<Proto_S2C_Bag_RetItemStren>(ProtoMap.ID_S2C_Bag_RetItemStren, () => ProtoRequest.ReqItemStrength(RoleId, 1001));
            Assert.Equal(150, Role.GetMoneyValue(MoneyType.GOLD));
            Assert.Equal(1, Role.GetBagItemNumById(30001));
            // With one stone left, level 2 is refused with 279.
            Assert.Equal(279, g.ErrorOf(() => ProtoRequest.ReqItemStrength(RoleId, 1001)));
            g.Give(30001);
            // With the stones made up to two but gold still at 150, the refusal is 401. Neither
            // refusal takes gold or stones or raises the level.
            Assert.Equal(401, g.ErrorOf(() => ProtoRequest.ReqItemStrength(RoleId, 1001)));
            Assert.Equal(150, Role.GetMoneyValue(MoneyType.GOLD));
            Assert.Equal(2, Role.GetBagItemNumById(30001));
            Assert.Equal(1, Role.GetEquip(1001).slv);
        }
    }

    [Fact]
    public void GemsAreCombinedAndEquipmentComposed()
    {
        using (var g = new SystemsGame("crafter"))
        {
            // Four gems, five stones and 700 gold: the first combine leaves 1 gem and 600 gold, so
            // a second combine is refused with 276.
            g.Give(30002, 4);
            g.Give(30001, 5);
            g.Money(MoneyType.GOLD, 700);
            // itemRecipe_conf 1: three 30002 and 100 gold make a 30004.
            g.Request<Proto_S2C_Bag_RetCombine>(ProtoMap.ID_S2C_Bag_RetCombine, () => ProtoRequest.ReqCombine(30002, 1));
            Assert.True(g.Game.RunUntil(() => Role.GetBagItemNumById(30004) == 1));
            Assert.Equal(1, Role.GetBagItemNumById(30002));
            Assert.Contains("C2L_GEMSTONE_COMBINE", g.LuaEvents());
            Assert.Equal(276, g.ErrorOf(() => ProtoRequest.ReqCombine(30002, 1)));

            // itemEquipCombine_conf 10001: five 30001 and 500 gold make the rifle.
            g.Request<Proto_S2C_Bag_RetEquipCombine>(ProtoMap.ID_S2C_Bag_RetEquipCombine, () => ProtoRequest.ReqEquipCombine(10001));
            // The rifle takes all five stones and 500 gold, leaving 100.
            Assert.True(g.Game.RunUntil(() => Role.GetBagItemNumById(10001) == 1));
            Assert.Equal(0, Role.GetBagItemNumById(30001));
            Assert.Equal(100, Role.GetMoneyValue(MoneyType.GOLD));
        }
    }

    [Fact]
    public void ANewItemFloatsAndItsUseNowTipPutsItOn()
    {
        using (var g = new SystemsGame("finder"))
        {
            // Subscribed before the gift, so the float event the new helmet raises is counted.
            var floats = g.Events(CSharpGameEvent.GLOBAL_BAG_ITEM_FLOAT_ARRIVE);
            g.Give(10004);
            Assert.True(g.Game.RunUntil(() => floats.Count == 1));
            Assert.Contains(QuickTips.Showing, t => t.text == "制式头盔x1");
            Assert.Equal(10004, AvailableItemTips.ItemId);

            // Tapping the tip wears the helmet; the combat-power notice shows the gain, one digit slot a digit.
            Transform gain = g.Game.Ui("UIPowerUpLayer/ParentNode/Horizon/addPower");
            int before = Role.Btscore;
            // The tip's Text is a private static field read by reflection, so the test can click
            // the same object the player taps.
            var tip = (UnityEngine.UI.Text)typeof(AvailableItemTips).GetField("m_txtTip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            EventSystem.Click(tip.gameObject);
            Assert.True(g.Game.RunUntil(() => Role.GetEquip(1001) != null && Role.Btscore != before));
            // One active digit slot per digit of the gain; for example, a gain of 123 lights three
            // slots.
            Assert.Equal((Role.Btscore - before).ToString().Length, gain.Cast<Transform>().Count(d => d.gameObject.activeSelf));
        }
    }

    [Fact]
    public void WorkingAnUnboundBindingItemAsksFirstThenGoesStraight()
    {
        using (var g = new SystemsGame("careful"))
        {
            Transform alerts = g.Alerts();
            short pos = g.Give(10004);
            g.Give(30001, 3);
            g.Money(MoneyType.GOLD, 300);
            // The helmet binds when worked on (item_conf bind 2) and is not bound yet: strengthening asks first.
            ProtoRequest.ReqItemStrength(RoleId, pos);
            g.Game.RunFrames(10);
            Assert.Equal(0, g.Role.bag.Single(i => i.pos == pos).slv);
            Assert.Equal("进行操作装备将绑定，是否继续？", alerts.Find("AlertWithTwoButtons/txtMessage").GetComponent<UnityEngine.UI.Text>().text);
            SystemsGame.Press(alerts, "AlertWithTwoButtons/btnConfirm");
            Assert.True(g.Game.RunUntil(() => Role.GetBagItemByPos(pos).slv == 1 && Role.GetBagItemByPos(pos).bind == 1));

            // Bound now, the next level is asked for at once.
            Assert.True(g.Game.RunUntil(() => !alerts.gameObject.activeSelf));
            g.Request<Proto_S2C_Bag_RetItemStren>(ProtoMap.ID_S2C_Bag_RetItemStren, () => ProtoRequest.ReqItemStrength(RoleId, pos));
            Assert.False(alerts.gameObject.activeSelf);
        }
    }

    [Fact]
    public void VigourIsNotSoldAboveItsCeilingNorBeyondTheDaysPurchases()
    {
        using (var g = new SystemsGame("tired"))
        {
            Transform alerts = g.Alerts();
            // At its ceiling, vigour cannot be bought, so a one-button alert is shown.
            DataEntry.vigourModel.JudgeVigour();
            Assert.Equal("体力已达上限，不能购买", alerts.Find("AlertWithOneButton/txtMessage").GetComponent<UnityEngine.UI.Text>().text);
            SystemsGame.Press(alerts, "AlertWithOneButton/btnConfirm");

            // vigour_buy_conf: two purchases a day at VIP 0, 50 then 100 diamonds for 60 vigour each.
            g.Console("$$add_money 7 -90", () => Role.GetMoneyValue(MoneyType.VIGOUR) == 10);
            // 150 diamonds pay exactly for 50 + 100, so both purchases together end at 0.
            g.Money(MoneyType.REAL_GOLD, 150);
            for (int bought = 1; bought <= 2; bought++)
            {
                // Each round waits for the previous alert to close, so the press lands on the new
                // two-button alert.
                Assert.True(g.Game.RunUntil(() => !alerts.gameObject.activeSelf));
                DataEntry.vigourModel.JudgeVigour();
                SystemsGame.Press(alerts, "AlertWithTwoButtons/btnConfirm");
                Assert.True(g.Game.RunUntil(() => Role.VigourBuy == bought));
            }
            // 10 + 2 × 60 = 130 vigour.
            Assert.Equal(130, Role.GetMoneyValue(MoneyType.VIGOUR));
            Assert.Equal(0, Role.GetMoneyValue(MoneyType.REAL_GOLD));
            // 130 − 100 = 30 is under the ceiling again, so the refusal shown comes from the
            // used-up purchase count.
            g.Console("$$add_money 7 -100", () => Role.GetMoneyValue(MoneyType.VIGOUR) == 30);
            Assert.True(g.Game.RunUntil(() => !alerts.gameObject.activeSelf));
            DataEntry.vigourModel.JudgeVigour();
            Assert.StartsWith("今日购买次数已经用完", alerts.Find("AlertWithTwoButtons/txtMessage").GetComponent<UnityEngine.UI.Text>().text);
        }
    }
}
