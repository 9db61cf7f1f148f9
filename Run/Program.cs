// The start of the game on the engine stand-in. It does what the boot scene and the player did: it makes the scene
// objects the code finds by name ("Driver" holding GameApp, "UGUIRootCanvas" with "UICanvas" in it, an EventSystem),
// types the account into LoginForPlatform's box and presses its button, and runs frames until the given time has
// passed. Like a player watching the screen, it prints what the loading screen says, which start-up step GameApp is in,
// a one-button alert as it shows, and where the main role stands once the game has entered a scene.
// Usage: Run [account] [seconds] [action ...]   (actions: see Actions.cs)
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Program
{
    // What GameApp.Update does at each value of its step counter.
    static readonly string[] s_steps =
    {
        "",
        "init bundles loaded; shaders, runtime materials and textures",
        "error messages (f_errno)",
        "global configs (XML skill and buff tables), Lua state",
        "models",
        "first load of the config tables",
        "model cache",
        "icon atlases for rich text",
        "Lua: GameStartup listener, GlobalCommon.lua, GameApp.lua",
        "effect and tracer caches",
        "sound",
        "finishing the loading screen",
    };

    public static int Main(string[] args)
    {
        string account = args.Length > 0 ? args[0] : "player1";
        float seconds = args.Length > 1 ? float.Parse(args[1]) : 30f;
        ParseActions(args, 2);
        string root = FindRoot();
        Application.SetPaths(Path.Combine(root, "res"), Path.Combine(root, "Run", "PersistentData", account));

        GameApp app = MakeBootScene();

        FieldInfo stepField = typeof(GameApp).GetField("step", BindingFlags.Instance | BindingFlags.NonPublic);
        FieldInfo progressField = typeof(GameApp).GetField("showProgress", BindingFlags.Instance | BindingFlags.NonPublic);
        uint lastStep = 0;
        string lastTitle = null, lastTip = null, lastAlert = null;
        bool loggedIn = false, entered = false, listed = false, loading = false;
        double enteredAt = 0, loginShownAt = -1;

        // Like the engine, each frame steps the clock's time since the frame before, capped at its maximum delta time.
        const float dt = 1f / 30f, maximumDeltaTime = 1f / 3f;
        var clock = Stopwatch.StartNew();
        double lastFrame = 0;
        while (clock.Elapsed.TotalSeconds < seconds && !Application.quitRequested)
        {
            if (!loggedIn && UnityEngine.Object.FindObjectOfType<LoginForPlatform>() != null)
            {
                if (loginShownAt < 0)
                    loginShownAt = clock.Elapsed.TotalSeconds;
                // The player's actions on the login window come a second after it shows (its server list loads), then its button.
                if (!s_actions.Exists(a => a.at == LOGIN) || clock.Elapsed.TotalSeconds - loginShownAt >= 1)
                {
                    DoActions(LOGIN);
                    Say("login window: account " + account);
                    GUILayout.AnswerTextField(account);
                    GUI.PressButton("登录");
                    loggedIn = true;
                }
            }
            double now = clock.Elapsed.TotalSeconds;
            EngineLoop.RunFrame((float)Math.Min(now - lastFrame, maximumDeltaTime));
            lastFrame = now;

            string title = LoadingText("txtTitle"), tip = LoadingText("txtTip");
            if (!string.IsNullOrEmpty(title) && title != lastTitle)
                Say("loading screen: " + title);
            if (!string.IsNullOrEmpty(tip) && tip != lastTip)
                Say("loading tip: " + tip);
            lastTitle = title;
            lastTip = tip;
            string alert = AlertText();
            if (alert != null && alert != lastAlert)
                Say("alert: " + alert);
            lastAlert = alert;

            if (!listed && Game.Global.serverConfig != null)
            {
                foreach (ServerConfig server in Game.Global.serverConfig.Values)
                    Say("server list: " + server.index + " " + server.name + " " + server.ip + ":" + server.port + (server.open == "1" ? " (open)" : ""));
                listed = true;
            }
            if (!loading && app != null && (bool)progressField.GetValue(app))
            {
                Say("bundle version list: " + Engine.ResourceManager.Instance.GetResourcesByDir("", false).Count + " bundles; loading "
                    + string.Join(", ", URLConst.listInitGameRes));
                loading = true;
            }
            uint step = app == null ? lastStep : (uint)stepField.GetValue(app);
            if (step != lastStep && step < s_steps.Length)
                Say("GameApp step " + step + ": " + s_steps[step]);
            lastStep = step;

            if (!entered && SceneLoaderMgr.hasEnterScene && SceneController.Instance.CurrentScene != null
                && SceneController.Instance.CurrentScene.mainRole != null && SceneController.Instance.CurrentScene.mainRole.IsLoaded)
            {
                EntityMainRole role = SceneController.Instance.CurrentScene.mainRole;
                SceneVo scene = DataEntry.sceneModel.GetSceneVo(SceneController.Instance.CurrSceneId);
                Say("entered scene " + scene.protoid + " " + scene.name + " (" + SceneController.Instance.CurrentScene.GetType().Name
                    + "); main role " + role.gid + " " + DataEntry.roleModel.Name + " at " + role.position);
                entered = true;
                enteredAt = clock.Elapsed.TotalSeconds;
                WatchPvp();
            }
            if (entered)
                DoActions((float)(clock.Elapsed.TotalSeconds - enteredAt));
            Thread.Sleep((int)(dt * 1000));
        }
        EngineLoop.Quit();
        return 0;
    }

    /// <summary>The host's part of the boot scene, as the tests make it too: the UI roots, the layers the game finds in
    /// them, the event system and the "Driver" with GameApp.</summary>
    public static GameApp MakeBootScene()
    {
        GameObject rootCanvas = new GameObject("UGUIRootCanvas");
        rootCanvas.AddComponent<Canvas>();
        new GameObject("UICanvas").transform.SetParent(rootCanvas.transform, false);
        // The mask over the screen while an answer is awaited; a server error answer hides it (RoleModel).
        new GameObject("LoadingMask").transform.SetParent(rootCanvas.transform, false);
        // The quick-tips layer with the dungeon story line's template (CopyStoryManager finds it when a fight panel loads).
        GameObject tipsLayer = new GameObject("UIQuickTipsLayer", typeof(RectTransform));
        tipsLayer.transform.SetParent(rootCanvas.transform, false);
        GameObject story = new GameObject("CopyStoryTemplate", typeof(RectTransform));
        story.transform.SetParent(tipsLayer.transform, false);
        new GameObject("Text", typeof(RectTransform)).AddComponent<Text>().transform.SetParent(story.transform, false);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        return new GameObject("Driver").AddComponent<GameApp>();
    }

    static void Say(string text)
    {
        Console.WriteLine("[start] " + text);
    }

    // A line of the loading screen (its subtitle or its tip), as the player reads it.
    static string LoadingText(string line)
    {
        UIMainLoading loading = UnityEngine.Object.FindObjectOfType<UIMainLoading>();
        Transform title = loading == null ? null : loading.transform.Find("Panel/" + line);
        return title == null || !title.gameObject.activeInHierarchy ? null : title.GetComponent<Text>().text;
    }

    // The one-button alert's message while it is up (a failed connection's at login, a login elsewhere's).
    static string AlertText()
    {
        Transform alert = GameObject.Find("UGUIRootCanvas").transform.Find("UIAlertCanvas/AlertWithOneButton");
        return alert == null || !alert.gameObject.activeInHierarchy ? null : alert.Find("txtMessage").GetComponent<Text>().text;
    }

    static string FindRoot()
    {
        for (string dir = Directory.GetCurrentDirectory(); dir != null; dir = Path.GetDirectoryName(dir))
            if (Directory.Exists(Path.Combine(dir, "res")) && File.Exists(Path.Combine(dir, "Game.csproj")))
                return dir;
        return Directory.GetCurrentDirectory();
    }
}
