using System.Collections.Generic;
using System.Linq;
using Buff;
using Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Buffs, monster AI, scene triggers and hit reactions in dungeon 2001 and tower floor 2101: a guard sees the
// main role, walks up and strikes; a pickup's buff and the buff button's raise the role for their time; the warrior's
// blow knocks a guard back and the control buffs move or stop their target; a trigger brings the tower boss in and the
// judge's triggers reach a newcomer; then the reset rules of the buffs and how a monster picks its target.
[Collection("Game")]
public class BuffAiTests
{
    const int DUNGEON = 2001, TOWER_FLOOR = 2101;
    const int HP = RoleConst.ATTR_HP, MAXHP = RoleConst.ATTR_MAXHP, SPEED = RoleConst.ATTR_SPEED;
    // buff_conf: haste (speed +50% for 10 s), stun, knock-back, regeneration, hit fly, hit down, floating, the relive guard
    const int HASTE = 1, STUN = 2, REGEN = 4, HIT_FLY = 6, HIT_DOWN = 7, FLOATING = 8, RELIVE_GUARD = 20;
    const int GUARD_SKILL = 1011;
    const string PANEL = "UGUIBattlePanelView/BattleSkillUI/";

    /// <summary>A game whose warrior has entered dungeon 2001 from the stage list, firing by hand.</summary>
    static GameHarness Enter(string account)
    {
        GameHarness game = new GameHarness();
        game.StartToCity(account);
        AccountConfig.GetInstance().SetShotType(0);
        ProtoRequest.ReqEnterDungeon(DUNGEON);
        Assert.True(game.RunUntil(() => SceneLoaderMgr.hasEnterScene && SceneController.Instance.CurrSceneId == DUNGEON
            && EntityMainRole.Instance.IsLoaded && GameObject.Find(PANEL + "jineng1/jineng1") != null, 10), "not in the dungeon");
        return game;
    }

    static EntityMonster[] Monsters =>
        EntityManager.Instance.GetEntityListByType(EntityType.Monster).Cast<EntityMonster>().Where(m => !m.isDead).ToArray();

    static EntityMonster Guard(int index) => Monsters.Single(m => m.Index == index);

    static float Distance(EntityBase a, EntityBase b) => UtilsExtends.DistanceOnXZ(a.position, b.position);

    /// <summary>Takes the monsters' minds off the fight where a test is about something else.</summary>
    static void StopAi()
    {
        foreach (EntityMonster monster in Monsters)
            monster.PopAI();
    }

    /// <summary>A hit of the attacker on the target carrying the buffs, settled as a skill's hit is.</summary>
    internal static void Hit(EntityBase attacker, EntityBase target, params int[] buffs)
    {
        List<SkillBuffData> list = buffs.Select(id => new SkillBuffData { type = SKILL_BUFF_ADD_TYPE.命中敌人, id = id }).ToList();
        Vector3 dir = (target.position - attacker.position).normalized;
        Singleton<SkillSettle>.Instance.Enter(attacker, target, attacker.camp, new float[26], 0f, 0f, 0f, list,
            attacker.position, target.position, dir, null);
    }

    [Fact]
    public void GuardSeesTheMainRoleWalksUpToItAndStrikesWithItsSkill()
    {
        using (GameHarness game = Enter("prey"))
        {
            EntityMainRole role = EntityMainRole.Instance;
            EntityMonster guard = Guard(1);
            // The other guard, a little farther, picks its moves at random too: it stands by so the blow is this one's.
            Guard(2).PopAI();
            float hp = role.GetAttribute(HP);
            float far = Distance(guard, role);

            Assert.True(game.RunUntil(() => guard.GetAIMemory().GetCurTarget() == role, 5), "the guard did not see the main role");
            Assert.True(game.RunUntil(() => role.GetAttribute(HP) < hp, 30), "the guard did not strike");
            Assert.True(Distance(guard, role) < far - 4, "the guard struck from afar");
            Assert.Equal(GUARD_SKILL, guard.GetAIMemory().curSkillId);
        }
    }

    [Fact]
    public void PickupRaisesTheSpeedOfWhoStepsOnItForItsTimeThenItEnds()
    {
        using (GameHarness game = Enter("runner"))
        {
            StopAi();
            EntityMainRole role = EntityMainRole.Instance;
            EntityBase pickup = EntityManager.Instance.GetEntityListByType(EntityType.PickableBuff).Single();
            float speed = role.GetAttribute(SPEED);

            // S walks the role towards the pickup beside it (the dungeon's camera looks along +x).
            Input.SetKey(KeyCode.S, true);
            bool taken = game.RunUntil(() => BuffMgr.Instance.HasBuff(role, HASTE), 5);
            Input.SetKey(KeyCode.S, false);
            Assert.True(taken, "the pickup gave nothing");
            float began = Time.time;
            Assert.Equal(speed * 1.5f, role.GetAttribute(SPEED), 3);
            Assert.True(game.RunUntil(() => pickup.IsUnAvailable(), 2), "the pickup stayed");

            Assert.True(game.RunUntil(() => !BuffMgr.Instance.HasBuff(role, HASTE), 20), "the haste did not end");
            Assert.InRange(Time.time - began, 9.9f, 10.2f);
            Assert.Equal(speed, role.GetAttribute(SPEED), 3);
        }
    }

    [Fact]
    public void BuffButtonGivesOneOfItsBuffsForItsTimeThenCoolsDown()
    {
        using (GameHarness game = Enter("warcry"))
        {
            StopAi();
            EntityMainRole role = EntityMainRole.Instance;
            GameObject button = GameObject.Find(PANEL + "jineng4/jineng4");
            int[] slot = { HASTE, REGEN, 5 };

            // The first press turns the slot's buffs over on the button, the second takes the one shown.
            EventSystem.Click(button);
            game.RunFrames(20);
            Assert.DoesNotContain(slot, id => BuffMgr.Instance.HasBuff(role, id));
            EventSystem.Click(button);
            int taken = slot.SingleOrDefault(id => BuffMgr.Instance.HasBuff(role, id));
            Assert.NotEqual(0, taken);

            // It lasts its time (skillBuff_conf, as buff_conf); then the button cools down and a press gives nothing.
            Assert.True(game.RunUntil(() => !BuffMgr.Instance.HasBuff(role, taken), 20), "the buff did not end");
            Assert.True(game.RunUntil(() => button.transform.Find("imageCD").gameObject.activeSelf, 2), "no cooldown");
            EventSystem.Click(button);
            game.RunFrames(20);
            EventSystem.Click(button);
            Assert.DoesNotContain(slot, id => BuffMgr.Instance.HasBuff(role, id));
        }
    }

    [Fact]
    public void BlowKnocksTheGuardBackAndItStandsAgain()
    {
        using (GameHarness game = Enter("smasher"))
        {
            EntityMainRole role = EntityMainRole.Instance;
            EntityMonster guard = Guard(1);
            StopAi();
            // A walks the role up to the guard (the dungeon's camera looks along +x), facing it.
            Input.SetKey(KeyCode.A, true);
            bool near = game.RunUntil(() => Distance(role, guard) < 2f, 10);
            Input.SetKey(KeyCode.A, false);
            Assert.True(near, "the role did not reach the guard");
            game.RunFrames(2);
            Vector3 from = guard.position;
            Vector3 away = (guard.position - role.position).normalized;

            EventSystem.Click(GameObject.Find(PANEL + "jineng1/jineng1"));
            Assert.True(game.RunUntil(() => guard.GetETBStatus() == (int)ETB.ETBStatus.ETBS_HITBACK, 2), "no knock-back");
            Assert.False(guard.CanMove());
            Assert.True(game.RunUntil(() => guard.GetETBStatus() == (int)ETB.ETBStatus.ETBS_NORMAL, 2), "the knock-back did not end");
            Assert.InRange(Vector3.Dot(guard.position - from, away), 1.5f, 2.1f);
            Assert.True(guard.CanMove());
        }
    }

    [Fact]
    public void HitReactionsThrowLiftOrFloorTheirTargetForTheirTime()
    {
        using (GameHarness game = Enter("thrower"))
        {
            StopAi();
            EntityMainRole role = EntityMainRole.Instance;
            EntityMonster guard = Guard(1);
            role.SetPosition(guard.position.x, guard.position.y, guard.position.z - 2f);
            Vector3 away = (guard.position - role.position).normalized;

            // Hit fly: up and 3 away along the hit (plus the half unit the flight adds), down again.
            Vector3 from = guard.position;
            float top = 0f;
            Hit(role, guard, HIT_FLY);
            Assert.Equal((int)ETB.ETBStatus.ETBS_HITFLY, guard.GetETBStatus());
            Assert.True(game.RunUntil(() => { top = Mathf.Max(top, guard.position.y); return guard.GetETBStatus() == (int)ETB.ETBStatus.ETBS_NORMAL; }, 3), "still flying");
            Assert.InRange(top, 1f, 2f);
            Assert.InRange(Vector3.Dot(guard.position - from, away), 3f, 3.6f);
            Assert.Equal(from.y, guard.position.y, 2);

            // Floating: lifted in front of the hitter and held there. (Its fall after is left out: the engine stand-in's
            // navigation mesh has no ground to bring it down to.)
            top = 0f;
            Hit(role, guard, FLOATING);
            Assert.Equal((int)ETB.ETBStatus.ETBS_FLOATING, guard.GetETBStatus());
            Assert.False(guard.CanMove());
            Assert.True(game.RunUntil(() => { top = Mathf.Max(top, guard.position.y); return guard.GetETBStatus() == (int)ETB.ETBStatus.ETBS_NORMAL; }, 3), "still floating");
            Assert.InRange(top, 1f, 2f);

            // Hit down and stun: it stays where it is, unable to move or strike, for the buff's time.
            foreach (int buff in new[] { HIT_DOWN, STUN })
            {
                from = guard.position;
                Hit(role, guard, buff);
                float began = Time.time;
                Assert.False(guard.CanMove());
                Assert.False(guard.UseSkill(GUARD_SKILL, 1, guard.camp, role));
                Assert.True(game.RunUntil(() => guard.GetETBStatus() == (int)ETB.ETBStatus.ETBS_NORMAL, 3), "buff " + buff + " did not end");
                Assert.InRange(Time.time - began, DataEntry.buffModel.GetConfig(buff).life - 0.05f, DataEntry.buffModel.GetConfig(buff).life + 0.1f);
                Assert.Equal(from, guard.position);
                Assert.True(guard.CanMove());
            }
        }
    }

    [Fact]
    public void StunStopsTheMainRoleUntilItEndsButNotWhileTheReliveGuardLasts()
    {
        using (GameHarness game = Enter("dazed"))
        {
            StopAi();
            EntityMainRole role = EntityMainRole.Instance;
            EntityMonster guard = Guard(1);

            // The relive guard (invincible, 3 s) lets no control buff take hold.
            role.RoleUseBuff(RELIVE_GUARD, 0);
            Hit(guard, role, STUN);
            Assert.False(BuffMgr.Instance.HasBuff(role, STUN));
            Assert.True(game.RunUntil(() => !BuffMgr.Instance.HasBuff(role, RELIVE_GUARD), 4), "the relive guard did not end");

            Hit(guard, role, STUN);
            Assert.True(BuffMgr.Instance.HasBuff(role, STUN));
            Vector3 at = role.position;
            Input.SetKey(KeyCode.S, true);
            game.RunFrames(30);
            Assert.Equal(at, role.position);
            Assert.False(role.UseSkill(101, 1, role.camp, guard));
            Assert.True(game.RunUntil(() => role.position != at, 3), "the role did not walk again");
            Input.SetKey(KeyCode.S, false);
            Assert.False(BuffMgr.Instance.HasBuff(role, STUN));
        }
    }

    [Fact]
    public void BuffAgainIsReplacedOrKeptByItsResetRuleAndATimerBuffActsAtItsInterval()
    {
        using (GameHarness game = Enter("stacker"))
        {
            StopAi();
            EntityMainRole role = EntityMainRole.Instance;
            float speed = role.GetAttribute(SPEED);

            // Haste (reset 'try now'): taken again it replaces itself, the speed raised once, its time started again.
            role.RoleUseBuff(HASTE, 0);
            game.RunFrames(60);
            role.RoleUseBuff(HASTE, 0);
            float again = Time.time;
            Assert.Equal(speed * 1.5f, role.GetAttribute(SPEED), 3);
            Assert.True(game.RunUntil(() => !BuffMgr.Instance.HasBuff(role, HASTE), 20), "the haste did not end");
            Assert.InRange(Time.time - again, 9.9f, 10.2f);
            Assert.Equal(speed, role.GetAttribute(SPEED), 3);

            // The relive guard (reset 'nothing'): taken again it keeps the first one and its time.
            role.RoleUseBuff(RELIVE_GUARD, 0);
            float first = Time.time;
            game.RunFrames(30);
            role.RoleUseBuff(RELIVE_GUARD, 0);
            Assert.True(game.RunUntil(() => !BuffMgr.Instance.HasBuff(role, RELIVE_GUARD), 5), "the guard did not end");
            Assert.InRange(Time.time - first, 2.95f, 3.2f);

            // Regeneration heals 2% of the maximum every second of its 10, then no more.
            role.UpdateAttribute(HP, -600f, 0f);
            float hp = role.GetAttribute(HP);
            role.RoleUseBuff(REGEN, 0);
            Assert.True(game.RunUntil(() => role.GetAttribute(HP) > hp, 2), "no heal");
            Assert.Equal(hp + role.GetAttribute(MAXHP) * 0.02f, role.GetAttribute(HP), 1);
            Assert.True(game.RunUntil(() => !BuffMgr.Instance.HasBuff(role, REGEN), 15), "the regeneration did not end");
            float heals = (role.GetAttribute(HP) - hp) / (role.GetAttribute(MAXHP) * 0.02f);
            Assert.InRange(heals, 9f, 10f);
            Assert.Equal(heals, (float)System.Math.Round(heals), 2);
            hp = role.GetAttribute(HP);
            game.RunFrames(60);
            Assert.Equal(hp, role.GetAttribute(HP));
        }
    }

    [Fact]
    public void GuardTargetsTheMainRoleNotACloserFellowAndDropsItWhenItTurnsInvisible()
    {
        using (GameHarness game = Enter("hider"))
        {
            EntityMainRole role = EntityMainRole.Instance;
            EntityMonster guard = Guard(1), fellow = Guard(2);
            fellow.PopAI();
            // The fellow stands nearer to the guard than the role does.
            role.SetPosition(guard.position.x, guard.position.y, guard.position.z - 5f);
            Assert.True(Distance(guard, fellow) < Distance(guard, role));

            Assert.True(game.RunUntil(() => guard.GetAIMemory().GetCurTarget() == role, 3), "the guard chose no target");
            Assert.DoesNotContain(fellow, guard.GetAIMemory().viewListEnemys);

            // Out of sight, the role is given up, and it stays so while the guard looks around.
            role.AddInvisibleCount(1);
            Assert.True(game.RunUntil(() => guard.GetAIMemory().GetCurTarget() == null, 2), "the guard kept its target");
            game.RunFrames(30);
            Assert.Null(guard.GetAIMemory().GetCurTarget());

            role.SetVisible();
            Assert.True(game.RunUntil(() => guard.GetAIMemory().GetCurTarget() == role, 3), "the guard did not see the role again");
        }
    }

    [Fact]
    public void TowerFloorsTimerTriggerBringsItsBossInASecondAfterTheStart()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("climber");
            // The tower window's fight button: the floor (pata_conf) has no monster of its own at the start.
            ProtoRequest.On_Proto_C2S_Pata_Pk();
            Assert.True(game.RunUntil(() => SceneLoaderMgr.hasEnterScene && SceneController.Instance.CurrSceneId == TOWER_FLOOR, 10), "no tower floor");
            float entered = Time.time;
            Assert.Empty(Monsters);
            Assert.True(game.RunUntil(() => Monsters.Any(), 3), "no boss came");
            Assert.InRange(Time.time - entered, 0.5f, 1.6f);
            EntityMonster boss = Monsters.Single();
            Assert.True(boss.isBoss);
            Assert.Equal(new Vector3(0, 0, 8), boss.BornPos);
        }
    }

    [Fact]
    public void JudgesTriggersReachANewcomerThroughTheServerAndAreReadBack()
    {
        using (GameHarness game = Enter("judge"))
        using (Peer peer = new Peer(game, "newcomer"))
        {
            StopAi();
            // The server names the game's role the judge of the fight.
            int roleId = DataEntry.roleModel.RoleId;
            game.Server.world.SessionOf(roleId).Send(new Proto_S2C_Scene_Judger_change { roleId = roleId });
            Assert.True(game.RunUntil(() => EntityMainRole.Instance.IsJudge, 5), "not the judge");

            // A newcomer comes into view: the judge's client sends it the state of the scene's triggers.
            peer.Send(new Proto_C2S_Chat_Send_channel_chat { channel_type = ChatModel.MSG_TYPE_WORLD, msg_content = "$$enter_scene " + DUNGEON });
            peer.Receive<Proto_S2C_Scene_Enter_scene>(game);
            peer.Send(new Proto_C2S_Scene_Get_viewin());
            Proto_S2C_Scene_Trigger_sync sync = peer.Receive<Proto_S2C_Scene_Trigger_sync>(game);
            Assert.Equal(new[] { 1, 2 }, sync.idlist.OrderBy(id => id));

            // Read back by a client of the scene (here the game's own, as if another judge sent them), with the time
            // limit's trigger (order 2) running out now: the dungeon is lost.
            var back = new Proto_C2S_Scene_Trigger_sync { toroleid = roleId };
            back.idlist.AddRange(sync.idlist);
            back.actionlist.AddRange(sync.actionlist);
            for (int i = 0; i < sync.idlist.Count; i++)
            {
                string[] values = sync.conditionlist[i].Split(',');
                if (sync.idlist[i] == 2)
                    values[3] = (Time.time + 0.5f).ToString("0.0###");
                back.conditionlist.Add(string.Join(",", values));
            }
            peer.Send(back);
            Assert.True(game.RunUntil(() => game.Server.world.roles[roleId].dungeon.over, 5), "the synced time limit did not run out");
        }
    }
}
