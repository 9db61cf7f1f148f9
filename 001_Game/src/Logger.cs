/*
 * The game's log. Every message goes through UnityEngine.Debug, so the engine's log callback
 * (GameApp.OnLogCallBack) sees errors; WriteErrorLog appends such an error to error.log in the
 * persistent data folder. Callers on socket threads are safe: Debug and the file write lock.
 */
using System;
using System.IO;
using UnityEngine;

public class Logger
{
    public static int MAX_LOG_NUM = 100;

    private static readonly object s_kFileLock = new object();

    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void Log(object message, Color color)
    {
        Debug.Log(HtmlUtil.StringDebugColor(Convert.ToString(message), color));
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        Debug.Log(message, context);
    }

    public static void Log(params object[] messages)
    {
        Debug.Log(string.Join(" ", messages));
    }

    public static void LogWarn(string message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    public static void LogError(string message, Exception e)
    {
        Debug.LogError(message + "\n" + e);
    }

    public static void WriteErrorLog(string message)
    {
        lock (s_kFileLock)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "error.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + "\n");
        }
    }
}
