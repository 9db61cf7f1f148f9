/*
 * Game-wide settings: the device id (the default account), the client version sent at login, the
 * server last chosen in the server list (ServerListController stores it in PlayerPrefs under
 * "name" and "ip", URL-escaped), how long an unused cached model or sound is kept, and the
 * application state the platform last reported.
 */
using System;
using UnityEngine;

public class GameConfig
{
    public static string programVersion = "1.0.0";

    /// <summary>Minutes an unused model or sound stays cached before it is released.</summary>
    public static int WAIT_TIME = 5;

    public static LIFE_CYCLE appState = LIFE_CYCLE.RESUME;

    public static string deviceUniqueIdentifier
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public static string serverName
    {
        get { return UnEscape(PlayerPrefs.GetString("name")); }
    }

    public static string serverIP
    {
        get { return UnEscape(PlayerPrefs.GetString("ip")); }
    }

    // Undoes WWW.EscapeURL: '+' is a space, %xx a byte.
    private static string UnEscape(string s)
    {
        return string.IsNullOrEmpty(s) ? string.Empty : Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
