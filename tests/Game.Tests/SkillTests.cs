using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The skill runtime in dungeon 2001: a skill button casts the main role's skill, which hits a monster and is
// settled; another player's cast arriving from the server plays on that player; the cooldown and damage rules.
[Collection("Game")]
public class SkillTests
{
    const int DUNGEON = 2001;
    const int BLOW = 101;              // the warrior's first slot: a blow into a sector 2.5 ahead, cooldown 1 s
    const string BUTTON = "UGUIBattlePanelView/BattleSkillUI/jineng1/jineng1";
    static readonly int HP = (int)ATTRI.ATT_CURHP;

    /// <summary>A game whose warrior is in dungeon 2001, firing by hand (the player's shot setting), so that only the
    /// skills pressed hit.</summary>
    static GameHarness EnterDungeon(string account)
    {
        GameHarness game = new GameHarness();
        game.StartToCity(account);
        AccountConfig.GetInstance().SetShotType(0);
        ProtoRequest.ReqEnterDungeon(DUNGEON);
        Assert.True(game.RunUntil(() => SceneController.Instance.CurrentScene is ScenePVE && EntityMainRole.Instance.IsLoaded
            && GameObject.Find(BUTTON) != null && Monsters().Any(), 10), "not in the dungeon");
        return game;
    }

    static List<EntityBase> Monsters()
    {
        return EntityManager.Instance.GetEntityListByType(EntityType.Monster);
    }

    /// <summary>Holds A (towards the monsters, as the dungeon's camera looks) until one is within reach.</summary>
    static EntityBase WalkToMonster(GameHarness game, float reach)
    {
        EntityBase monster = Monsters().OrderBy(m => UtilsExtends.DistanceOnXZ(EntityMainRole.Instance.position, m.position)).First();
        Input.SetKey(KeyCode.A, true);
        bool near = game.RunUntil(() => UtilsExtends.DistanceOnXZ(EntityMainRole.Instance.position, monster.position) < reach, 10);
        Input.SetKey(KeyCode.A, false);
        Assert.True(near, "the main role did not reach the monster");
        game.RunFrames(2);
        return monster;
    }

    /// <summary>The digit counts of the flying numbers the HUD shows.</summary>
    static List<int> HudNumbers()
    {
        return Object.FindObjectsOfType<RectTransform>().Where(t => t.name == "ImageTextRoot" && t.gameObject.activeInHierarchy)
            .Select(t => t.Find("LayOut").childCount).ToList();
    }

    [Fact]
    public void SkillButtonCastsTheBlowThatHitsAMonster()
    {
        using (GameHarness game = EnterDungeon("blower"))
        {
            EntityMainRole role = EntityMainRole.Instance;
            EntityBase monster = WalkToMonster(game, 2f);
            float hp = monster.GetAttribute(HP);
            GameObject button = GameObject.Find(BUTTON);

            EventSystem.Click(button);
            Skill skill = role.SkillCtrl.GetSkill(BLOW);
            Assert.True(skill != null && skill.executed, "the button cast nothing");
            Assert.True(role.SkillCtrl.IsSkillCDCoolDown(BLOW));

            // The wind-up runs first; the release's sector then hits the monster and the hit is settled.
            game.RunFrames(1);
            Assert.True(skill.spList[0].entered);
            Assert.False(skill.spList[1].entered);
            Assert.Equal(hp, monster.GetAttribute(HP));
            Assert.True(game.RunUntil(() => monster.GetAttribute(HP) < hp, 2), "the blow did not hurt the monster");
            Assert.True(skill.spList[1].entered);
            int damage = (int)(hp - monster.GetAttribute(HP));
            Assert.Contains(damage.ToString().Length, HudNumbers());

            // The release started the cooldown, which the button shows.
            Assert.False(role.SkillCtrl.IsSkillCDCoolDown(BLOW));
            game.RunFrames(2);
            Assert.True(button.transform.Find("imageCD").gameObject.activeSelf);
            Assert.False(button.GetComponent<Button>().enabled);
            Assert.True(game.RunUntil(() => !skill.executed, 2), "the blow did not end");
        }
    }

    [Fact]
    public void AnotherPlayersCastFromTheServerPlaysOnThatPlayer()
    {
        using (GameHarness game = EnterDungeon("watcher"))
        using (Peer peer = new Peer(game, "caster"))
        {
            peer.Send(new Proto_C2S_Chat_Send_channel_chat { channel_type = ChatModel.MSG_TYPE_WORLD, msg_content = "$$enter_scene " + DUNGEON });
            peer.Receive<Proto_S2C_Scene_Enter_scene>(game);
            peer.Send(new Proto_C2S_Scene_Get_viewin());
            EntityPlayer other = null;
            Assert.True(game.RunUntil(() => (other = EntityManager.Instance.GetEntity(peer.RoleId) as EntityPlayer) != null && other.IsLoaded, 10),
                "the other player did not come into view");

            // The cast is stamped with the server clock as this client keeps it, so first the clock check that entering
            // the dungeon began ends (a tick from before it would read as a cast long past).
            FieldInfo checking = typeof(TimeManager).GetField("m_IsChecking", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True(game.RunUntil(() => !(bool)checking.GetValue(TimeManager.Instance), 5), "the clock check did not end");
            // Its client casts the blow facing +x, with no preset places (100000), at the server tick of now.
            peer.Send(new Proto_C2S_Scene_Player_skill_use
            {
                skillId = BLOW, skillLv = 1, camp = (sbyte)other.camp, forwardX = 1, tick = TimeManager.Instance.ServerTick,
                posX = 100000f, posY = 100000f, posZ = 100000f, dircX = 100000f, dircY = 100000f, dircZ = 100000f, endX = 100000f, endY = 100000f, endZ = 100000f,
            });
            Assert.True(game.WaitForPacket(), "the cast did not arrive");
            Skill skill = null;
            Assert.True(game.RunUntil(() => (skill = other.SkillCtrl.GetSkill(BLOW)) != null && skill.executed, 10), "the cast did not play");
            Assert.Equal(1f, other.forward.x, 2);
            Assert.True(game.RunUntil(() => skill.spList[1].entered, 2), "the cast did not reach its release");
            Assert.True(game.RunUntil(() => !skill.executed, 2), "the cast did not end");
            Assert.Null(EntityMainRole.Instance.SkillCtrl.GetSkill(BLOW));
        }
    }

    [Fact]
    public void APressInTheCooldownCastsNothingAndTheCooldownLastsTheSkillsTime()
    {
        using (GameHarness game = EnterDungeon("cooler"))
        {
            EntityMainRole role = EntityMainRole.Instance;
            GameObject button = GameObject.Find(BUTTON);
            EventSystem.Click(button);
            Skill skill = role.SkillCtrl.GetSkill(BLOW);
            Assert.True(game.RunUntil(() => !role.SkillCtrl.IsSkillCDCoolDown(BLOW), 2), "no cooldown");
            float began = Time.time;

            // The blow is over before its cooldown: a press now casts nothing.
            Assert.True(game.RunUntil(() => !skill.executed, 2), "the blow did not end");
            EventSystem.Click(button);
            game.RunFrames(1);
            Assert.False(skill.executed);
            Assert.False(skill.spList[0].entered);

            Assert.True(game.RunUntil(() => role.SkillCtrl.IsSkillCDCoolDown(BLOW), 3), "the cooldown did not end");
            Assert.InRange(Time.time - began, DataEntry.skillsModel.GetSkillCD(BLOW, 1) - 0.05f, DataEntry.skillsModel.GetSkillCD(BLOW, 1) + 0.1f);
            game.RunFrames(1);
            Assert.False(button.transform.Find("imageCD").gameObject.activeSelf);
            EventSystem.Click(button);
            Assert.True(skill.executed);
        }
    }

    [Fact]
    public void DamageGrowsWithAttackAndLevelCritDoublesItBlockAndOwnCampTakeNoneAndTheLastHitKills()
    {
        using (GameHarness game = EnterDungeon("settler"))
        {
            EntityMainRole role = EntityMainRole.Instance;
            EntityBase first = Monsters()[0], second = Monsters()[1];
            float full = first.GetAttribute(HP);
            // A hit of the blow's release as its AOE reports it, with the main role's attributes and no crit chance.
            List<BaseSkillEvent> release = DataEntry.skillsModel.GetSkillInfo(BLOW).eventDict[SKILL_STATE_TYPE.释放];
            float[] attrs = new float[26];
            role.CopyAttrs(attrs);
            attrs[(int)ATTRI.ATT_CRIT] = 0;
            System.Action<EntityBase, int, int> hit = (target, camp, lv) =>
                SkillCtrl.Settle(role, camp, attrs, release, lv, target, role.position, target.centerPos, Vector3.forward);
            float att = attrs[(int)ATTRI.ATT_ATT], def = first.GetAttribute((int)ATTRI.ATT_DEF);
            float blow = att * att / (att + def);     // the blow's factor is 1.0 at level 1, 1.1 at level 2

            hit(second, role.camp, 2);
            Assert.Equal(full - Mathf.CeilToInt(1.1f * blow), second.GetAttribute(HP));

            hit(first, first.camp, 1);
            Assert.Equal(full, first.GetAttribute(HP));
            first.SetAttibute((int)ATTRI.ATT_BLOCK, 1);
            hit(first, role.camp, 1);
            Assert.Equal(full, first.GetAttribute(HP));
            first.SetAttibute((int)ATTRI.ATT_BLOCK, 0);

            attrs[(int)ATTRI.ATT_CRIT] = 1;
            hit(first, role.camp, 1);
            float left = full - Mathf.CeilToInt(2 * blow);
            Assert.Equal(left, first.GetAttribute(HP));
            Assert.False(first.isDead);
            Assert.True(left < blow);
            hit(first, role.camp, 1);
            Assert.Equal(0, first.GetAttribute(HP));
            Assert.True(first.isDead);
        }
    }
}
