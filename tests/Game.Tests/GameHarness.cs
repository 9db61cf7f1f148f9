using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using System.Threading;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Every test that touches the engine stand-in or the game's statics runs in this collection, one at a time.
[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>
/// Runs the game in the test process the way Run/ starts it: a game-server stand-in on a free port of 127.0.0.1, the
/// shipped data (res/) with a copy of its server list pointing at that port, the boot scene's objects, then frames
/// until a condition holds. Making one resets what an earlier game left: the engine, DOTween and the game's statics.
/// </summary>
public sealed class GameHarness : IDisposable
{
    public const float FRAME = 1f / 30f;

    public readonly GameServer.Server Server;
    public readonly GameApp App;
    readonly string m_tempDir;

    public GameHarness()
    {
        Reset();
        Server = new GameServer.Server(0);
        Server.Start();

        string root = FindRoot();
        m_tempDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        string data = Path.Combine(m_tempDir, "data");
        Directory.CreateDirectory(data);
        string servers = File.ReadAllText(Path.Combine(root, "res", "server.xml"));
        File.WriteAllText(Path.Combine(data, "server.xml"), Regex.Replace(servers, "port=\"\\d+\"", "port=\"" + Server.Port + "\""));
        File.Copy(Path.Combine(root, "res", "message.xml"), Path.Combine(data, "message.xml"));
        Application.SetPaths(data, Path.Combine(m_tempDir, "persistent"));
        Engine.ResourceManager.LocalBundlePath = Path.Combine(root, "res", "bundles") + "/";

        App = Program.MakeBootScene();
    }

    /// <summary>Runs frames until the condition holds; false when the time (real seconds) runs out first.</summary>
    public bool RunUntil(Func<bool> condition, float seconds = 30f)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > seconds)
                return false;
            EngineLoop.RunFrame(FRAME);
            Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>
    /// Waits in real time, running no frame, until a packet from the server is queued; for a packet whose timing the
    /// game measures in its own (simulated) time, such as another player's skill cast.
    /// </summary>
    public bool WaitForPacket(float seconds = 10f)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (Engine.NetSocketManager.Instance.mNetSocket.MessageCount == 0)
        {
            if (clock.Elapsed.TotalSeconds > seconds)
                return false;
            Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>Runs frames until the UI object at this path under UGUIRootCanvas is there (shown or not), and gives it.</summary>
    public Transform Ui(string path)
    {
        Transform found = null;
        Assert.True(RunUntil(() => (found = GameObject.Find("UGUIRootCanvas").transform.Find(path)) != null, 10f), "no " + path);
        return found;
    }

    public void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineLoop.RunFrame(FRAME);
    }

    /// <summary>Waits for the login window and logs in with the account, as the player does.</summary>
    public void Login(string account)
    {
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<LoginForPlatform>() != null), "no login window");
        GUILayout.AnswerTextField(account);
        GUI.PressButton("登录");
    }

    /// <summary>The whole start: loading, login, role selection (created when the account has none), the city.</summary>
    public void StartToCity(string account)
    {
        Login(account);
        Assert.True(RunUntil(() => InCity), "the start did not reach the city");
    }

    /// <summary>A city scene is loaded and the main role's model is in it.</summary>
    public static bool InCity
    {
        get
        {
            if (!SceneLoaderMgr.hasEnterScene || !(SceneController.Instance.CurrentScene is SceneCity))
                return false;
            EntityMainRole role = SceneController.Instance.CurrentScene.mainRole;
            return role != null && role.IsLoaded;
        }
    }

    public void Dispose()
    {
        EngineLoop.Quit();
        Server.Stop();
        try { Directory.Delete(m_tempDir, true); } catch (IOException) { }
    }

    /// <summary>
    /// Clears the engine, DOTween and every static of the game's assembly: mutable fields go back to their defaults and
    /// read-only collections are emptied, then the field initializers run again (singletons included). The uLua
    /// stand-in's own registry stays.
    /// </summary>
    public static void Reset()
    {
        EngineLoop.Reset();
        DOTween.Clear(true);
        Assembly game = typeof(GameApp).Assembly;
        // The uLua stand-in compiled into the assembly keeps its registry of live Lua states.
        Type[] types = game.GetTypes().Where(t => !t.ContainsGenericParameters && t != typeof(LuaScriptMgr) && t.Namespace != "LuaInterface").ToArray();
        Type[] closed = game.GetTypes().Where(t => t.IsGenericTypeDefinition && t.GetGenericArguments().Length == 1)
            .SelectMany(g => types.Where(t => t.IsClass).Select(t => Close(g, t)).Where(c => c != null)).ToArray();
        // A type with a static constructor of its own (an old asset pool, its loader, the UI builders) keeps its statics:
        // that code runs once, as in the player.
        Type[] all = types.Concat(closed).Where(t => t.TypeInitializer == null || t.Attributes.HasFlag(TypeAttributes.BeforeFieldInit)).ToArray();
        foreach (Type t in all)
            ClearStatics(t);
        foreach (Type t in all)
            if (t.TypeInitializer != null)
                RunInitializer(t.TypeInitializer);
    }

    // Reflection only makes sure a static initializer has run; a call from emitted code runs it again.
    static void RunInitializer(ConstructorInfo initializer)
    {
        DynamicMethod rerun = new DynamicMethod("Reinit", null, Type.EmptyTypes, initializer.DeclaringType.Module, true);
        ILGenerator il = rerun.GetILGenerator();
        il.Emit(OpCodes.Call, initializer);
        il.Emit(OpCodes.Ret);
        ((Action)rerun.CreateDelegate(typeof(Action)))();
    }

    static Type Close(Type generic, Type arg)
    {
        if (generic.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).All(f => f.IsLiteral || f.IsInitOnly))
            return null;
        try { return generic.MakeGenericType(arg); }
        catch (ArgumentException) { return null; }
    }

    static void ClearStatics(Type t)
    {
        foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (f.IsLiteral)
                continue;
            if (!f.IsInitOnly)
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            else if (f.GetValue(null) is IDictionary dictionary)
                dictionary.Clear();
            else if (f.GetValue(null) is IList list && !list.IsFixedSize)
                list.Clear();
        }
    }

    static string FindRoot()
    {
        for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
            if (File.Exists(Path.Combine(dir, "Game.csproj")) && Directory.Exists(Path.Combine(dir, "res")))
                return dir;
        throw new DirectoryNotFoundException("no res/ above " + AppContext.BaseDirectory);
    }
}
