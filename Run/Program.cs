// The start of the game on the engine stand-in. It does what the boot scene and the player did: it makes the scene
// objects the code finds by name ("Driver" holding GameApp, "UICanvas", "UGUIRootCanvas", an EventSystem), types the
// account into LoginForPlatform's box and presses its button, and runs frames until the given time has passed.
// Usage: Run [account] [seconds]
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public static int Main(string[] args)
    {
        string account = args.Length > 0 ? args[0] : "player1";
        float seconds = args.Length > 1 ? float.Parse(args[1]) : 30f;
        string root = FindRoot();
        Application.SetPaths(Path.Combine(root, "res"), Path.Combine(root, "Run", "PersistentData"));

        new GameObject("UICanvas").AddComponent<Canvas>();
        new GameObject("UGUIRootCanvas").AddComponent<Canvas>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Driver").AddComponent<GameApp>();

        const float dt = 1f / 30f;
        bool loggedIn = false;
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds && !Application.quitRequested)
        {
            if (!loggedIn && UnityEngine.Object.FindObjectOfType<LoginForPlatform>() != null)
            {
                GUILayout.AnswerTextField(account);
                GUI.PressButton("登录");
                loggedIn = true;
            }
            EngineLoop.RunFrame(dt);
            Thread.Sleep((int)(dt * 1000));
        }
        EngineLoop.Quit();
        return 0;
    }

    static string FindRoot()
    {
        for (string dir = Directory.GetCurrentDirectory(); dir != null; dir = Path.GetDirectoryName(dir))
            if (Directory.Exists(Path.Combine(dir, "res")) && File.Exists(Path.Combine(dir, "Game.csproj")))
                return dir;
        return Directory.GetCurrentDirectory();
    }
}
