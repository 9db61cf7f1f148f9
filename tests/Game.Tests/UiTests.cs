/*
 * Drives the game's C# interface the way a player would. Each test opens a GameHarness game and
 * enters the city under an account name, then clicks, presses and types on the live UI objects
 * through EventSystem. It advances frames with RunFrames or RunUntil until the expected state
 * appears, or a timeout fails the test. Server state is changed through the in-game console
 * component, through Peer clients, or through the server's world directly. Lua globals are set and
 * read back through the Lua helper to see which windows the code asked for.
 */
using System.Linq;
using System.Reflection;
using Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The C# interface.
[Collection("Game")]
public class UiTests
{
    /// <summary>
    /// Looked up again on every access, so it finds a main view created after the test began; Find
    /// gives null until then, which is what the RunUntil waits check.
    /// </summary>
    static Transform MainView => GameObject.Find("UGUIRootCanvas").transform.Find("UGUIMainView");

    /// <summary>
    /// Reads the Text component at a path under the main view; used with RunUntil to wait for
    /// labels to change.
    /// </summary>
    static string Label(string path) => MainView.Find(path).GetComponent<Text>().text;

    // A number drawn as digit images, one child named by its digit (UtilsForLua.SetBattleValue).
    static string Digits(string path) =>
        string.Concat(MainView.Find(path).Cast<Transform>().Where(d => d != null && d.name != "num").Select(d => d.name));

    /// <summary>
    /// A new console component is added for each command, and one frame runs before its command is
    /// set, so the command goes to a component that has already lived through a frame.
    /// </summary>
    static void Console(GameHarness game, string command)
    {
        TestClientExeCmd console = GameObject.Find("Driver").AddComponent<TestClientExeCmd>();
        game.RunFrames(1);
        console.Cmd = command;
        console.RunNow = true;
    }

    // The chat window, opened as the player opens it: the main view's chat entrance.
    static ChatPanel OpenChat(GameHarness game)
    {
        // RunUntil returns false when the condition has not held within the given time, and the
        // assert turns that into a named failure.
        Assert.True(game.RunUntil(() => MainView != null, 10f), "no main view");
        Click(MainView, "ChatEntrance/Btn_ChatEntrance");
        return game.Ui("UICanvas/UGUIChatPanel").GetComponent<ChatPanel>();
    }

    /// <summary>
    /// Both steps assert with the path in the message, so a missing object and an unhandled click
    /// fail differently.
    /// </summary>
    static void Click(Transform root, string path)
    {
        Transform target = root.Find(path);
        Assert.True(target != null, "no " + path);
        Assert.True(EventSystem.Click(target.gameObject), "nothing took the click on " + path);
    }

    [Fact]
    public void ChatLineGoesOutFilteredAndComesBackIntoTheList()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("talker");
            ChatPanel chat = OpenChat(game);
            // The send test waits out this interval first, or the confirm click below would be
            // refused as too soon.
            game.RunUntil(() => Time.time > 5f);    // the panel lets a role speak once every 5 seconds from the start

            InputField input = chat.transform.Find("Sprite/inputChat").GetComponent<InputField>();
            input.text = "hello 外挂";              // a word of the word filter (filters_zh)
            Click(chat.transform, "Sprite/btnConfirm");
            // The field is emptied as the line is sent.
            Assert.Equal("", input.text);
            Transform list = chat.transform.Find("Sprite/NonPrivateChat/messageFrame/PrivateMessageFrame/PrivateFrame");
            // The line counts only once an active row ends with the filtered text, the filtered
            // word replaced by two asterisks, so this proves the round trip through the server.
            Assert.True(game.RunUntil(() => list.Cast<Transform>().Any(l => l.gameObject.activeSelf
                && l.Find("content").GetComponent<RichText>().text.EndsWith("hello **")), 10f), "the line did not come back");
            // The model's stored copy is already filtered as well.
            Assert.Equal("hello **", DataEntry.chatModel.WorldMsgList.First.Value.msg_content);

            // While the window is open the touches wait; its delete button clears no partner in the channels. The main
            // view's close image closes it, and the touches come back.
            Assert.False(TouchOn);
            Click(chat.transform, "Sprite/btnDelete");
            Click(MainView, "ChatClose");
            // Neither the window nor the close image may still be showing.
            Assert.False(chat.gameObject.activeSelf || MainView.Find("ChatClose").gameObject.activeSelf);
            Assert.False(DataEntry.chatModel.ChatPanelOpened);
            Assert.True(TouchOn);
        }
    }

    [Fact]
    public void TalkButtonHeldSendsAVoiceLineWhoseLinkFetchesTheClip()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("speaker");
            ChatPanel chat = OpenChat(game);
            // Held for two seconds, the talk button records a clip that goes out as a voice line and comes back.
            GameObject talk = chat.transform.Find("Sprite/btnTalk").gameObject;
            // Sixty frames pass between press and release.
            EventSystem.Press(talk);
            game.RunFrames(60);
            EventSystem.Release(talk);
            Transform list = chat.transform.Find("Sprite/NonPrivateChat/messageFrame/PrivateMessageFrame/PrivateFrame");
            RichText line = null;
            // The assignment inside the lambda keeps the matching text so it can be checked and
            // clicked after the wait.
            Assert.True(game.RunUntil(() => (line = list.GetComponentsInChildren<RichText>().FirstOrDefault(t => t.text.Contains("<a href=sound,"))) != null, 10f), "no voice line");
            // The newest world message is the key into the voice id map, which gives the id used
            // for the fetched file's name.
            uint voice = DataEntry.chatModel.VoiceIDMap[DataEntry.chatModel.WorldMsgList.First.Value];
            Assert.EndsWith("[yy2</color></a>", line.text);

            // Its link (the line's first glyph) fetches the clip: a blank AMR clip of two seconds, a frame each 20 ms.
            Rect r = line.rectTransform.rect;
            // A point 2 units inside the top-left corner of the text's rect (r.y + r.height is its
            // top edge) lands on the first glyph, where the link is.
            Input.SetMouse(line.transform.TransformPoint(new Vector3(r.x + 2f, r.y + r.height - 2f, 0f)), 0, false);
            Assert.True(EventSystem.Click(line.gameObject));
            Assert.True(game.RunUntil(() => PluginCBTool.Instance.VoiceFileExists(voice), 10f), "the clip was not fetched");
            // Fetched clips are stored as persistentDataPath/voice/<id>.
            byte[] clip = System.IO.File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "voice", voice.ToString()));
            // The first 6 bytes are the AMR file header.
            Assert.Equal("#!AMR\n", System.Text.Encoding.ASCII.GetString(clip, 0, 6));
            // Two seconds at 20 ms per frame is 2000 / 20 = 100 frames, one byte each, after the
            // 6-byte header.
            Assert.Equal(6 + 100, clip.Length);
        }
    }

    [Fact]
    public void ChatRefusesLinesTooLongTooSoonOrForAGuildTheRoleLacks()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("chatter");
            ChatPanel chat = OpenChat(game);
            game.RunUntil(() => Time.time > 5f);
            InputField input = chat.transform.Find("Sprite/inputChat").GetComponent<InputField>();
            // Says a line and gives the tip it brought up, if any.
            System.Func<string, string> say = line =>
            {
                // The count is taken before sending, so a tip counts only if this send added it.
                int tips = QuickTips.Showing.Count;
                input.text = line;
                Click(chat.transform, "Sprite/btnConfirm");
                return QuickTips.Showing.Count > tips ? QuickTips.Showing.Last().text : null;
            };

            // A Chinese character counts two: 40 of them reach the limit of 80.
            Assert.Equal("一次不能说太多哦", say(new string('好', 40)));
            // Thirty-nine characters count 78, under the limit, so this line is accepted and sent.
            Assert.Null(say(new string('好', 39)));
            // This is refused because it follows the accepted line within the 5 s interval.
            Assert.Equal("慢点说，不要急", say("again"));
            // The integer cast truncates, and one more frame makes sure the full 5 s has passed.
            game.RunFrames((int)(5f / GameHarness.FRAME) + 1);
            // The channel item named 2 selects the guild channel, as the tip that follows shows.
            EventSystem.Click(chat.transform.Find("Sprite/NonPrivateChat/ChannelList/ItemList/Grid/2").gameObject);
            Assert.Equal("您没有加入任何公会!", say("guild"));
            // The 30 extra frames give any refused line time to arrive, so Assert.Single proves
            // that only the 39-character line reached the list.
            Assert.True(game.RunUntil(() => DataEntry.chatModel.AllMsgList.Count > 0, 10f), "the line did not come back");
            game.RunFrames(30);
            Assert.Equal(new string('好', 39), Assert.Single(DataEntry.chatModel.AllMsgList).msg_content);
        }
    }

    [Fact]
    public void SpeakersHeadInTheChatListOpensThePlayerMenu()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("host");
            ChatPanel chat = OpenChat(game);
            Transform menu = game.Ui("UIMenuCanvas/MenuPanel");
            // A second client on the same server, closed when the block ends.
            using (Peer guest = new Peer(game, "guest"))
            {
                // The guest speaks through the protocol, not through the UI.
                guest.Send(new Proto_C2S_Chat_Send_channel_chat { channel_type = ChatModel.MSG_TYPE_WORLD, msg_content = "hi there" });
                Transform list = chat.transform.Find("Sprite/NonPrivateChat/messageFrame/PrivateMessageFrame/PrivateFrame");
                Transform line = null;
                Assert.True(game.RunUntil(() => (line = list.Cast<Transform>().FirstOrDefault(l => l.gameObject.activeSelf
                    && l.Find("content").GetComponent<RichText>().text.EndsWith("hi there"))) != null, 10f), "the guest's line did not come");
                // The row shows the speaker's name next to the content.
                Assert.Equal("guest", line.Find("name").GetComponent<Text>().text);

                Click(line, "avatar");
                Assert.True(menu.Find("Mask").gameObject.activeSelf, "no menu");
                Assert.Equal("guest", menu.Find("panel/name").GetComponent<Text>().text);
                // Only the active command buttons count, compared in grid order.
                Assert.Equal(new[] { "查看信息", "加为好友", "私聊" }, menu.Find("panel/commondMenu/Grid").Cast<Transform>()
                    .Where(b => b.gameObject.activeSelf).Select(b => b.Find("Text").GetComponent<Text>().text));
                Click(menu, "panel/commondMenu/Grid/1");
                // The button named 1 must be the one that asks for friendship: the guest receives
                // an apply notice naming the host's role.
                Assert.Equal(game.Server.world.roles.Values.Single(r => r.account == "host").id, guest.Receive<Proto_S2C_Friend_Notice_apply_friend>(game).friend.roleId);
                // The menu closes itself after the choice.
                Assert.True(game.RunUntil(() => !menu.Find("Mask").gameObject.activeSelf, 5f), "the menu stays up");
            }
        }
    }

    [Fact]
    public void MainViewTipsOfPrivateLineAndMailOpenTheirWindows()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("postee");
            // Replaces the Lua show-window handler so later requests only record their module id
            // and parameter in globals, which are read at the end.
            Lua("GameEvents.C2L_WINDOW_EVENT_SHOW_WINDOW = function(id, p) shown = id shownWith = p end");
            Assert.True(game.RunUntil(() => MainView != null && Time.time > 5f, 10f), "no main view");
            Transform tips = MainView.Find("MessageTip");
            // Neither tip is lit before anything arrives.
            Assert.False(tips.Find("btnPrivateChat").gameObject.activeSelf || tips.Find("btnMail").gameObject.activeSelf);
            using (Peer friend = new Peer(game, "penpal"))
            {
                // A private line while the chat window is closed lights the private chat tip, which opens the chat with its
                // sender, their lines in it; what is said there goes to him alone.
                friend.Send(new Proto_C2S_Chat_Send_private_chat { recvId = DataEntry.roleModel.RoleId, msg_content = "psst" });
                // activeInHierarchy is used so the tip counts only if its parents are showing too.
                Assert.True(game.RunUntil(() => tips.Find("btnPrivateChat").gameObject.activeInHierarchy, 10f), "no private chat tip");
                Click(tips, "btnPrivateChat");
                Transform chat = game.Ui("UICanvas/UGUIChatPanel/Sprite");
                // Private lines go under PrivateChat, not the NonPrivateChat list the world
                // channel uses.
                Transform lines = chat.Find("PrivateChat/PrivateMessageFrame/PrivateFrame");
                Assert.True(game.RunUntil(() => lines.Cast<Transform>().Any(l => l.gameObject.activeSelf
                    && l.Find("content").GetComponent<RichText>().text == "psst"), 10f), "the sender's line is not in the chat");
                chat.Find("inputChat").GetComponent<InputField>().text = "hi back";
                Click(chat, "btnConfirm");
                Proto_S2C_Chat_Broadcast_private_chat_info reply;
                // The friend may first receive the echo of his own line, so replies are read until
                // one differs.
                do reply = friend.Receive<Proto_S2C_Chat_Broadcast_private_chat_info>(game);
                while (reply.msg_content == "psst");    // his own line, as the server shows it him
                Assert.Equal("hi back", reply.msg_content);
                // The reply is sent from the player's role.
                Assert.Equal(DataEntry.roleModel.RoleId, reply.send_roleid);
                // The reply, back in the open window, leaves the partner as he was: the delete button clears his lines.
                game.RunFrames(30);
                Assert.False(DataEntry.messageTipModel.TmpPrivateStage, "one's own line lit the private chat tip again");
                // Someone else's private line stays out of the open conversation with the partner.
                using (Peer other = new Peer(game, "stranger"))
                {
                    other.Send(new Proto_C2S_Chat_Send_private_chat { recvId = DataEntry.roleModel.RoleId, msg_content = "not for him" });
                    // The stranger's line reaches the model, keyed by his role id; 30 more frames
                    // then give the view time to show it if it were going to.
                    Assert.True(game.RunUntil(() => DataEntry.chatModel.PrivateMsgList.ContainsKey(other.RoleId), 10f), "the stranger's line did not come");
                    game.RunFrames(30);
                    Assert.DoesNotContain(lines.Cast<Transform>(), l => l.gameObject.activeSelf
                        && l.Find("content").GetComponent<RichText>().text == "not for him");
                }
                int cleared = 0;
                // The listener records the role id that the delete button clears.
                GameDispatcher.AddEventListener<int>(CSharpGameEvent.C2C_DELETE_LASTEST_CHAT_LOGGER, id => cleared = id);
                Click(chat, "btnDelete");
                Assert.True(game.RunUntil(() => cleared != 0, 10f), "nothing cleared");
                // The cleared id is the friend's, so the conversation partner is still him after
                // the stranger's line.
                Assert.Equal(friend.RoleId, cleared);
            }
            // New mail lights the mail tip, which opens the mailbox and goes out.
            GameServer.World world = game.Server.world;
            // The server's world is changed only under its sync lock.
            lock (world.sync)
                world.SendMail(world.roles[DataEntry.roleModel.RoleId], "hello", "a letter", new System.Collections.Generic.List<Proto_p_mail_attachment_info>());
            Assert.True(game.RunUntil(() => tips.Find("btnMail").gameObject.activeSelf, 10f), "no mail tip");
            Click(tips, "btnMail");
            // Convert handles whatever numeric type the Lua value comes back as.
            Assert.Equal(ModuleType.FRDCOM_PANEL, System.Convert.ToInt32(Lua("return shown")));
            Assert.Equal("togMail", Lua("return shownWith"));
            // The tip goes out once clicked.
            Assert.False(tips.Find("btnMail").gameObject.activeSelf);
        }
    }

    [Fact]
    public void TwoButtonAlertCallsTheChosenButtonsCallback()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("buyer");
            Transform alert = game.Ui("UIAlertCanvas");
            Assert.True(game.RunUntil(() => MainView != null, 10f), "no main view");
            // Vigour below its ceiling and diamonds to pay with: the vigour button offers a purchase.
            Console(game, "$$add_money 7 -59");
            Assert.True(game.RunUntil(() => Label("RoleInfo/Txt_Vigour") == "41/100", 10f), Label("RoleInfo/Txt_Vigour"));
            // Type 2 is diamonds, which pay for the vigour.
            Console(game, "$$add_money 2 100");
            Assert.True(game.RunUntil(() => DataEntry.roleModel.GetMoneyValue(2) == 100, 10f), "no diamonds");

            Click(MainView, "RoleInfo/Btn_AddVigour");
            Assert.True(alert.gameObject.activeSelf && alert.Find("AlertWithTwoButtons").gameObject.activeSelf);
            // The two-button alert names the price of 50 diamonds.
            Assert.Contains("50钻石", alert.Find("AlertWithTwoButtons/txtMessage").GetComponent<Text>().text);
            Click(alert, "AlertWithTwoButtons/btnCancel");
            Assert.True(game.RunUntil(() => !alert.gameObject.activeSelf, 5f), "the alert stays up");
            // After cancel, 30 more frames would show any purchase that happened anyway; vigour
            // must stay 41.
            game.RunFrames(30);
            Assert.Equal("41/100", Label("RoleInfo/Txt_Vigour"));

            Click(MainView, "RoleInfo/Btn_AddVigour");
            Click(alert, "AlertWithTwoButtons/btnConfirm");
            // Confirming buys vigour even past the ceiling (41 to 101) and takes the price: 100 -
            // 50 = 50 diamonds left.
            Assert.True(game.RunUntil(() => Label("RoleInfo/Txt_Vigour") == "101/100", 10f), Label("RoleInfo/Txt_Vigour"));
            Assert.Equal(50, DataEntry.roleModel.GetMoneyValue(2));
        }
    }

    /// <summary>
    /// Compiles the chunk with Lua's load through the LuaManager, runs it, and returns its first
    /// result or null; used both to set handlers and to read globals with return.
    /// </summary>
    static object Lua(string chunk)
    {
        LuaInterface.LuaFunction compiled = Singleton<LuaManager>.Instance.CallFunction("load", chunk) as LuaInterface.LuaFunction;
        object[] results = compiled.Call();
        return results == null || results.Length == 0 ? null : results[0];
    }

    /// <summary>
    /// The switch is a non-public instance field of the TouchManager singleton, so it is read by
    /// reflection.
    /// </summary>
    static bool TouchOn => (bool)typeof(TouchManager).GetField("m_bIsOn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TouchManager.Instance);

    /// <summary>
    /// Raises the same cache event the Lua window scripts raise, carrying the window object and its
    /// module id.
    /// </summary>
    static void WindowEvent(string evt, GameObject window, int moduleId) =>
        GameDispatcher.Dispatch<object>(evt, new LuaEventParams.WindowManageParam { Target = window, ModuleId = moduleId });

    [Fact]
    public void WindowCacheOpensReusesAndClosesWindows()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("browser");
            Lua("GameEvents.WINDOW_CACHEMANAGE_DESTROY_WINDOW = function(p) destroyed = p end");
            Assert.True(TouchOn);
            // The Lua window scripts tell the cache when they create, show again and hide a window.
            GameObject chat = new GameObject("UGUIChatPanel");
            // A window created and showing pauses touch.
            WindowEvent(CSharpGameEvent.WINDOW_CACHEMANAGE_CREATE_WINDOW, chat, ModuleType.CHAT_PANEL);
            Assert.False(TouchOn);
            chat.SetActive(false);
            WindowEvent(CSharpGameEvent.WINDOW_CACHEMANAGE_CLOSE_WINDOW, chat, ModuleType.CHAT_PANEL);
            Assert.True(TouchOn);

            // Nineteen more windows fill the cache with 20 alongside the chat window.
            GameObject[] others = Enumerable.Range(1, 19).Select(i => new GameObject("Window" + i)).ToArray();
            foreach (GameObject other in others)
            {
                // The digits after the 6-letter Window prefix give the module id, so Window7 gets
                // 20007.
                WindowEvent(CSharpGameEvent.WINDOW_CACHEMANAGE_CREATE_WINDOW, other, 20000 + int.Parse(other.name.Substring(6)));
                other.SetActive(false);
                WindowEvent(CSharpGameEvent.WINDOW_CACHEMANAGE_CLOSE_WINDOW, other, 0);
            }
            // The chat window, least recently used, is shown again: the next new window pushes out the one after it.
            chat.SetActive(true);
            // Showing the chat window again makes it the most recently used, leaving Window1 the
            // least.
            WindowEvent(CSharpGameEvent.WINDOW_CACHEMANAGE_OPEN_WINDOW, chat, ModuleType.CHAT_PANEL);
            Assert.False(TouchOn);
            WindowEvent(CSharpGameEvent.WINDOW_CACHEMANAGE_CREATE_WINDOW, new GameObject("Window20"), 20020);
            // Unity destroys objects at the end of a frame, so one frame must run before the ==
            // null checks.
            game.RunFrames(1);
            Assert.True(others[0] == null, "the least recently used window stays");
            Assert.True(chat != null && others[1] != null);
            // The destroy handler receives the evicted window's parameter; 20001 is Window1.
            Assert.Equal(20001, ((LuaEventParams.WindowManageParam)Lua("return destroyed")).ModuleId);
            // Closing the chat window leaves the newest one shown, so touch stays paused.
            chat.SetActive(false);
            WindowEvent(CSharpGameEvent.WINDOW_CACHEMANAGE_CLOSE_WINDOW, chat, ModuleType.CHAT_PANEL);
            // Window20 was created and never closed.
            Assert.False(TouchOn);
        }
    }

    [Fact]
    public void NewbieGuidesFirstStepPointsAtTheMenuButtonAndGoesWhenPressed()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("rookie");
            // Counts the guide close events Lua receives.
            Lua("GameEvents.C2L_GUIDE_CLOSE = function() guideSteps = (guideSteps or 0) + 1 end");
            // The first main task asks for the newbie guide: a copy of the menu button over the guide panel, pointed at.
            Transform button = game.Ui("UICanvas/UGUINewbiePanel/btn_Menu(Clone)");
            Assert.True(game.RunUntil(() => button.Find("guide") != null, 5f), "no pointer");

            // Click takes a root and a path, so the copy is found by its own name under its
            // parent.
            Click(button.parent, button.name);
            game.RunFrames(1);
            // One frame later the pointer child and the RookieGuide component are both gone.
            Assert.Null(button.Find("guide"));
            Assert.Null(button.GetComponent<RookieGuide>());
            Assert.Equal(1, System.Convert.ToInt32(Lua("return guideSteps")));
            // global:: is needed because the MainView property above hides the MainView type.
            Assert.True(global::MainView.Instance.IsNavHide, "the copy did not do the menu button's work");
            // The step's end closes the guide panel; a later request shows the step again on it.
            Transform panel = button.parent;
            Assert.False(panel.gameObject.activeSelf);
            // Asks Lua for the newbie panel as a later request would.
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, ModuleType.NEWBIE_PANEL);
            Assert.True(game.RunUntil(() => panel.Find("btn_Menu(Clone)/guide") != null, 5f), "no second step");
            // The second step reuses the copy rather than adding another.
            Assert.Single(panel.Cast<Transform>(), t => t.name == "btn_Menu(Clone)");

            // An NPC's dialog (a Lua window) hides the main view, then shows it again with its navigation and
            // without the mask of the menu.
            GameDispatcher.Dispatch<object>(CSharpGameEvent.L2C_SHOW_UI, 0);
            GameDispatcher.Dispatch<object>(CSharpGameEvent.L2C_SHOW_UI, 1);
            Assert.False(global::MainView.Instance.IsNavHide);
            Assert.False(MainView.Find("Mask").gameObject.activeSelf, "the mask stays over the main view");
        }
    }

    [Fact]
    public void TheMenusCompetitiveEntryShowsTheBattleCardsOneOpenOneLocked()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("rival");
            Lua("GameEvents.C2L_WINDOW_EVENT_SHOW_WINDOW = function(id) shown = id end");
            // The menu entry named 11051 opens the competitive panel.
            Click(game.Ui("UGUIMainView/SecNav/Layout/Grid"), "11051/Button");
            Transform cards = game.Ui("UICanvas/UGUICompetitivePanel/ScrollCard");
            // The cards exist once the one named 100134 appears.
            Assert.True(game.RunUntil(() => cards.Find("100134") != null, 5f), "no cards");
            // battle_conf's first two: the 1v1 asks for its window, the 5v5 (func_conf 11055, level 20) tells its lock.
            Click(cards, "100132");
            // The card's name is the id passed to the show-window request.
            Assert.Equal(100132, System.Convert.ToInt32(Lua("return shown")));
            Click(cards, "100134");
            // The locked card gives a level tip instead of opening.
            Assert.Equal("20级开放", QuickTips.Showing.Last().text);
            // The console's experience takes the role through roleExpr_conf to level 20, which opens the 5v5.
            Console(game, "$$add_money 8 133000");
            // The level must be exactly 20, not just above 1.
            Assert.True(game.RunUntil(() => DataEntry.roleModel.Lv == 20, 10f), "level " + DataEntry.roleModel.Lv);
            Click(cards, "100134");
            // The same click now opens the window.
            Assert.Equal(100134, System.Convert.ToInt32(Lua("return shown")));
        }
    }

    [Fact]
    public void TipShowsThenGoes()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("tipped");
            const string addGold = "ResBar/UGUIResourcesBar/Gold/Button_btnAddGold";
            Assert.True(game.RunUntil(() => MainView != null && MainView.Find(addGold) != null, 10f), "no resources bar");
            const string tip = "UGUIRootCanvas/UIQuickTipsLayer/QuickTip";
            Click(MainView, addGold);
            // The add-gold button is not open yet, so it only shows the placeholder tip.
            Assert.Equal("暂未开放！", GameObject.Find(tip).GetComponent<Text>().text);
            Assert.Single(QuickTips.Showing);
            // The tip's show time in whole frames; 5 frames before it ends the tip is still there,
            // and 5 frames after it is gone from both the scene and the Showing list.
            int frames = (int)(QuickTips.SHOW_TIME / GameHarness.FRAME);
            game.RunFrames(frames - 5);
            Assert.NotNull(GameObject.Find(tip));
            game.RunFrames(10);
            Assert.Null(GameObject.Find(tip));
            Assert.Empty(QuickTips.Showing);
        }
    }

    [Fact]
    public void BattleHudShowsHpAndSkillCooldowns()
    {
        using (GameHarness game = new GameHarness())
        {
            // The host scene's layer the battle panel's story line goes in (Run makes it too).
            GameObject layer = new GameObject("UIQuickTipsLayer");
            layer.transform.SetParent(GameObject.Find("UGUIRootCanvas").transform, false);
            GameObject story = new GameObject("CopyStoryTemplate");
            story.transform.SetParent(layer.transform, false);
            // The story line's Text child is named Text under the template.
            new GameObject("Text").AddComponent<Text>().transform.SetParent(story.transform, false);
            game.StartToCity("fighter");
            AccountConfig.GetInstance().SetShotType(0);     // fires by hand: only the pressed skill starts a cooldown
            // Enters dungeon 2001, then waits for the PVE scene, the loaded role, the battle panel
            // and at least one monster.
            ProtoRequest.ReqEnterDungeon(2001);
            Assert.True(game.RunUntil(() => SceneController.Instance.CurrentScene is ScenePVE && EntityMainRole.Instance.IsLoaded
                && GameObject.Find("UGUIBattlePanelView") != null && EntityManager.Instance.GetEntityListByType(EntityType.Monster).Any(), 10f), "no battle panel");
            Transform hud = GameObject.Find("UGUIBattlePanelView").transform;
            Text hp = hud.Find("BattleRoleUI/SliderHp/Text").GetComponent<Text>();
            // The role starts at its full 1200.
            Assert.Equal("1200/1200", hp.text);

            Transform skill = hud.Find("BattleSkillUI/jineng1/jineng1");
            Click(hud, "BattleSkillUI/jineng1/jineng1");
            // The cooldown (1 s) starts as the blow is released, after its wind-up.
            Assert.True(game.RunUntil(() => skill.Find("imageCD").gameObject.activeSelf, 2f), "no cooldown shown");
            Assert.True(skill.Find("textCD").gameObject.activeSelf);
            // Some cooldown has passed since the release, but no more than half.
            Assert.InRange(float.Parse(skill.Find("textCD").GetComponent<Text>().text), 0.5f, 1f);
            // The button is disabled while the cooldown runs.
            Assert.False(skill.GetComponent<Button>().enabled);

            // A monster's blow of 100, settled as a skill hit is.
            EntityBase monster = EntityManager.Instance.GetEntityListByType(EntityType.Monster).First();
            // A zeroed array of 26 values, and 100 as the blow's amount.
            Singleton<SkillSettle>.Instance.Enter(monster, EntityMainRole.Instance, monster.camp, new float[26], 100f, 0f, 0f, null,
                monster.position, EntityMainRole.Instance.position, Vector3.forward, null);
            Assert.Equal(EntityMainRole.Instance.GetAttributeAsInt((int)enAttributeType.Hp) + "/1200", hp.text);
            // The label must match the role's current HP and must differ from full, so the blow
            // landed.
            Assert.NotEqual("1200/1200", hp.text);
            // The slider holds HP as a fraction of 1200, checked to 3 decimals.
            Assert.Equal(EntityMainRole.Instance.GetAttribute((int)enAttributeType.Hp) / 1200f, hud.Find("BattleRoleUI/SliderHp").GetComponent<Slider>().value, 3);
            // The bar over the role's head follows too.
            Assert.Equal(EntityMainRole.Instance.GetAttribute((int)enAttributeType.Hp) / 1200f, UGUIHUDManager.GetInstance().GetHud(EntityMainRole.Instance.gameObject).Value, 3);
            // After 30 more frames the 1 s cooldown must be over and the button usable again.
            game.RunFrames(30);
            Assert.False(skill.Find("imageCD").gameObject.activeSelf);
            Assert.True(skill.GetComponent<Button>().enabled);
        }
    }

    [Fact]
    public void MenuButtonHidesTheSecondMenuBarAndBringsItBack()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("menus");
            Assert.True(game.RunUntil(() => MainView != null && MainView.Find("ResBar/btn_Menu") != null, 10f), "no main view");
            Transform bar = MainView.Find("SecNav");
            // Remembered so the second press can be checked to restore it exactly.
            Vector3 shown = bar.localPosition;
            // Each press moves the bar for half a second and is taken only after that time.
            Click(MainView, "ResBar/btn_Menu");
            game.RunFrames(20);
            // The first press moves the bar down by 595.
            Assert.Equal(shown + new Vector3(0, -595, 0), bar.localPosition);
            Click(MainView, "ResBar/btn_Menu");
            game.RunFrames(20);
            Assert.Equal(shown, bar.localPosition);
        }
    }

    [Fact]
    public void MainViewShowsTheRoleAndFollowsItsChanges()
    {
        using (GameHarness game = new GameHarness())
        {
            game.StartToCity("viewer");
            const string gold = "ResBar/UGUIResourcesBar/Gold/battleValue/Grid";
            Assert.True(game.RunUntil(() => MainView != null && MainView.Find(gold) != null, 10f), "no main view");
            // Two frames let the labels fill in after the view appears.
            game.RunFrames(2);
            Assert.Equal(DataEntry.roleModel.Name, Label("RoleInfo/Txt_playerName"));
            Assert.Equal("1", Label("RoleInfo/Txt_Level"));
            // Money type 3 is gold, drawn as digit images.
            Assert.Equal(DataEntry.roleModel.GetMoneyValue(3).ToString(), Digits(gold));

            Console(game, "$$add_money 3 1234");
            int before = DataEntry.roleModel.GetMoneyValue(3);
            // The digits must show the old amount plus 1234, for example 500 becoming "1734".
            Assert.True(game.RunUntil(() => Digits(gold) == (before + 1234).ToString(), 10f), "gold shows " + Digits(gold));
            // Experience of type 8 raises the level, and the label must follow the model's level.
            Console(game, "$$add_money 8 100000");
            Assert.True(game.RunUntil(() => Label("RoleInfo/Txt_Level") != "1", 10f), "the level stays 1");
            Assert.Equal(DataEntry.roleModel.Lv.ToString(), Label("RoleInfo/Txt_Level"));
        }
    }
}
