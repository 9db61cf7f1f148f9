// The player's actions for a run, given on the command line after the account and the run time. Each is
// "<seconds after entering the first scene>:<verb>[:<arguments>]", or "login:<verb>[:<arguments>]" for one done on the
// login window, a second after it shows and before its button is pressed (the server list's choice:
// "login:click:UGUIServerList/ServerList/Grid/Template(Clone)"):
//   key:<KeyCode>:<seconds>     hold a key for that long (W, A, S, D move the main role)
//   cmd:<text>                  a debug command typed into TestClientExeCmd, the game's own console
//                               ("##addplayer 2" runs on the client, "$$enter_scene 2001" goes to the server as chat)
//   click:<object path>[:<x>:<y>]
//                               click a UI object (for example a skill button), at a point x right of and y down from
//                               its top-left corner if given (a link in a chat line)
//   hold:<object path>:<seconds>
//                               press a UI object and let it go that long after (the chat window's talk button)
//   touch:<object path>:<dx>:<dy>:<seconds>
//                               put a finger on a UI object (the joystick: UGUIRootCanvas/UGUIFinger), slide it by
//                               (dx, dy) screen pixels and hold it there that long, then lift it
//   look                        say what the player sees: the scene, the main role, the camera, the other players (each
//                               role with its body model) and the monsters in the scene with their HP, the drops on the
//                               ground, the skill buttons cooling down
//   read:<object path>          say what a UI object shows (its text, or the number drawn under it in digit images;
//                               the oldest tip on screen: UGUIRootCanvas/UIQuickTipsLayer/QuickTip)
//   type:<object path>:<text>   type a line into an input box (the chat window's: .../UGUIChatPanel/Sprite/inputChat)
//   req:<ProtoRequest method>[:<argument>...]
//                               press a button of a window the Lua scripts drew, which are not shipped (stage list,
//                               tower, death and result windows): the request it sent ("req:ReqEnterDungeon:2001");
//                               a list argument is its items with commas ("req:ReqSysmsgBrocast:1:2:a,b")
// Example: Run player1 20 1:key:W:2 4:cmd:$$enter_scene 2001
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Program
{
    class PlayerAction
    {
        public float at;
        public string verb;
        public string[] args;
    }

    // The time of an action on the login window.
    const float LOGIN = -1f;

    static readonly List<PlayerAction> s_actions = new List<PlayerAction>();
    static readonly List<KeyValuePair<float, KeyCode>> s_heldKeys = new List<KeyValuePair<float, KeyCode>>();
    static readonly List<KeyValuePair<float, GameObject>> s_heldObjects = new List<KeyValuePair<float, GameObject>>();
    static Touch s_finger;
    static float s_fingerUntil = -1f;

    static void ParseActions(string[] args, int from)
    {
        for (int i = from; i < args.Length; i++)
        {
            string[] parts = args[i].Split(new[] { ':' }, 3);
            s_actions.Add(new PlayerAction
            {
                at = parts[0] == "login" ? LOGIN : float.Parse(parts[0], CultureInfo.InvariantCulture),
                verb = parts[1],
                args = parts.Length > 2 ? parts[2].Split(':') : new string[0],
            });
        }
    }

    /// <summary>Does the actions whose time has come; sinceEnter is the time since the first scene was entered.</summary>
    static void DoActions(float sinceEnter)
    {
        for (int i = s_heldKeys.Count - 1; i >= 0; i--)
        {
            if (s_heldKeys[i].Key <= sinceEnter)
            {
                Input.SetKey(s_heldKeys[i].Value, false);
                s_heldKeys.RemoveAt(i);
            }
        }
        for (int i = s_heldObjects.Count - 1; i >= 0; i--)
        {
            if (s_heldObjects[i].Key <= sinceEnter)
            {
                EventSystem.Release(s_heldObjects[i].Value);
                s_heldObjects.RemoveAt(i);
            }
        }
        // A finger on the screen is seen by Input one frame at a time.
        if (s_fingerUntil >= 0f)
        {
            s_finger.phase = sinceEnter >= s_fingerUntil ? TouchPhase.Ended : TouchPhase.Moved;
            Input.SetTouches(s_finger);
            if (s_finger.phase == TouchPhase.Ended)
                s_fingerUntil = -1f;
        }
        foreach (PlayerAction action in s_actions.ToArray())
        {
            if (action.at > sinceEnter)
                continue;
            s_actions.Remove(action);
            Say("player: " + action.verb + " " + string.Join(" ", action.args));
            switch (action.verb)
            {
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), action.args[0]);
                    Input.SetKey(key, true);
                    s_heldKeys.Add(new KeyValuePair<float, KeyCode>(sinceEnter + float.Parse(action.args[1], CultureInfo.InvariantCulture), key));
                    break;
                case "cmd":
                    GameObject driver = GameObject.Find("Driver");
                    TestClientExeCmd console = driver.GetComponent<TestClientExeCmd>();
                    if (console == null)
                    {
                        // The console's Start, in the next frame, clears RunNow: the line is typed once it has started.
                        driver.AddComponent<TestClientExeCmd>();
                        s_actions.Add(action);
                        break;
                    }
                    console.Cmd = string.Join(":", action.args);
                    console.RunNow = true;
                    break;
                case "click":
                    GameObject target = GameObject.Find(action.args[0]);
                    if (target == null)
                    {
                        Say("player: nothing to click at " + action.args[0]);
                        break;
                    }
                    if (action.args.Length > 2)
                    {
                        Rect rect = target.GetComponent<RectTransform>().rect;
                        Input.SetMouse(target.transform.TransformPoint(new Vector3(rect.x + float.Parse(action.args[1], CultureInfo.InvariantCulture),
                            rect.y + rect.height - float.Parse(action.args[2], CultureInfo.InvariantCulture), 0f)), 0, false);
                    }
                    EventSystem.Click(target);
                    break;
                case "hold":
                    GameObject held = GameObject.Find(action.args[0]);
                    if (held == null)
                    {
                        Say("player: nothing to hold at " + action.args[0]);
                        break;
                    }
                    EventSystem.Press(held);
                    s_heldObjects.Add(new KeyValuePair<float, GameObject>(sinceEnter + float.Parse(action.args[1], CultureInfo.InvariantCulture), held));
                    break;
                case "touch":
                    // The event system selects what the finger lands on; the UI is not laid out, so the finger lands at
                    // the object's anchored position.
                    GameObject touched = GameObject.Find(action.args[0]);
                    if (touched == null)
                    {
                        Say("player: nothing to touch at " + action.args[0]);
                        break;
                    }
                    EventSystem.current.SetSelectedGameObject(touched);
                    Vector2 at = touched.GetComponent<RectTransform>().anchoredPosition;
                    Input.SetTouches(new Touch(0, at, TouchPhase.Began));
                    s_finger = new Touch(0, at + new Vector2(float.Parse(action.args[1], CultureInfo.InvariantCulture),
                        float.Parse(action.args[2], CultureInfo.InvariantCulture)), TouchPhase.Moved);
                    s_fingerUntil = sinceEnter + float.Parse(action.args[3], CultureInfo.InvariantCulture);
                    break;
                case "look":
                    Look();
                    break;
                case "req":
                    // A button of a window the Lua scripts drew (the stage list, the tower, the death and result
                    // windows, not shipped): the ProtoRequest call it made.
                    System.Reflection.MethodInfo request = typeof(ProtoRequest).GetMethods().First(m => m.Name == action.args[0]
                        && m.GetParameters().Length == action.args.Length - 1);
                    request.Invoke(null, request.GetParameters().Select((p, i) => Argument(action.args[i + 1], p.ParameterType)).ToArray());
                    break;
                case "read":
                    Read(action.args[0]);
                    break;
                case "type":
                    Type(action.args[0], string.Join(":", action.args, 1, action.args.Length - 1));
                    break;
                default:
                    Say("player: unknown action " + action.verb);
                    break;
            }
        }
    }

    /// <summary>A request's argument from its text; a list (List&lt;sbyte&gt;, List&lt;string&gt;) from its items, given with commas.</summary>
    static object Argument(string text, Type type)
    {
        if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(List<>))
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
        foreach (string item in text.Split(',', StringSplitOptions.RemoveEmptyEntries))
            list.Add(Argument(item, type.GetGenericArguments()[0]));
        return list;
    }

    static void Look()
    {
        SceneBase scene = SceneController.Instance.CurrentScene;
        if (scene == null || scene.mainRole == null)
            return;
        Say("sees: scene " + SceneController.Instance.CurrSceneId + ", main role " + scene.mainRole.gid + " at " + scene.mainRole.position
            + " hp " + scene.mainRole.GetAttribute(RoleConst.ATTR_HP) + "/" + scene.mainRole.GetAttribute(RoleConst.ATTR_MAXHP) + " speed "
            + scene.mainRole.GetAttribute(RoleConst.ATTR_SPEED) + Status(scene.mainRole) + (scene.mainRole.isOnCarrier ? " on a carrier" : "") + " body " + scene.mainRole.prefabId + ", camera at "
            + GameTools.mainCamera.transform.position + " looking " + GameTools.mainCamera.transform.forward);
        foreach (EntityBase player in EntityManager.Instance.GetEntityListByType(EntityType.EntityType_Player))
            Say("sees: player " + player.gid + " at " + player.position + (player.IsMoving() ? " moving" : "") + " body " + player.prefabId);
        foreach (EntityBase monster in EntityManager.Instance.GetEntityListByType(EntityType.Monster))
            Say("sees: monster " + monster.gid + " at " + monster.position + " hp " + monster.GetAttribute(RoleConst.ATTR_HP) + "/" + monster.GetAttribute(RoleConst.ATTR_MAXHP) + Status(monster));
        // The PvP scenes' objects: the offline PK's copy of the rival, flag towers, the base war's robots, guard and carrier
        // towers and carriers.
        foreach (int kind in new[] { EntityType.RobotPlayer, EntityType.FlagTower, EntityType.Robot5v5Player, EntityType.GuardTower, EntityType.CarrierTower, EntityType.Carrier })
            foreach (EntityBase e in EntityManager.Instance.GetEntityListByType(kind))
                Say("sees: " + e.GetType().Name + " " + e.gid + (kind == EntityType.FlagTower ? " held by side " + DataEntry.towerModel.GetTowerInfo(e.gid)?.force
                    : " camp " + e.camp + " hp " + e.GetAttribute(RoleConst.ATTR_HP) + (e.isDead ? " dead" : "")) + " at " + e.position);
        if (scene is SceneFlagTower)
            Say("sees: flag tower points " + DataEntry.towerModel.TeamA.score + " : " + DataEntry.towerModel.TeamB.score + ", towers held "
                + DataEntry.towerModel.GetTowerNumber(11) + " : " + DataEntry.towerModel.GetTowerNumber(12)
                + (DataEntry.towerModel.IsWin == -1 ? "" : DataEntry.towerModel.IsWin == 1 ? ", victory" : ", defeat"));
        GameObject bar = GameObject.Find("UGUIPvpPanel/ProgressBar");
        if (bar != null && bar.activeInHierarchy)
            Say("sees: capture bar " + bar.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text + " " + bar.GetComponentInChildren<UnityEngine.UI.Slider>().value.ToString("0.00"));
        foreach (EntityBase pickup in EntityManager.Instance.GetEntityListByType(EntityType.PickableBuff))
            Say("sees: buff pickup " + pickup.gid + " at " + pickup.position);
        if (scene.DropTrans != null)
            foreach (Transform drop in scene.DropTrans)
                if (drop.name.Contains("#"))
                    Say("sees: drop " + drop.name.Split('#')[0] + " (item " + drop.name.Split('#')[1] + ") at " + drop.position);
        GameObject skills = GameObject.Find("UGUIBattlePanelView/BattleSkillUI");
        if (skills != null)
            foreach (UnityEngine.UI.Text cd in skills.GetComponentsInChildren<UnityEngine.UI.Text>())
                if (cd.name == "textCD" && cd.gameObject.activeInHierarchy)
                    Say("sees: skill button " + cd.transform.parent.name + " cooling down " + cd.text);
    }

    /// <summary>The control state (ETB status) a buff has put an entity in, when not the normal one.</summary>
    static string Status(EntityBase entity)
    {
        int status = entity.GetETBStatus();
        return status == 0 ? "" : " status " + (Enum.IsDefined(typeof(ETB.ETBStatus), status) ? ((ETB.ETBStatus)status).ToString() : status.ToString());
    }
}
