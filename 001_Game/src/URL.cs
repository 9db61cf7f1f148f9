/*
 * Where the start-up files are read and written. The shipped data sits under Application.dataPath
 * (the server list and the message config, plain or gzip), the writable cache under
 * Application.persistentDataPath; both come from the host, so no machine path is written here.
 */
using System.IO;
using UnityEngine;

public class URL
{
    /// <summary>The server list (server.xml), read by GameApp before anything else.</summary>
    public static string serverConfigPath
    {
        get { return Path.Combine(Application.dataPath, "server.xml"); }
    }

    /// <summary>The message config handed to the platform plugin.</summary>
    public static string messagePath
    {
        get { return Path.Combine(Application.dataPath, "message.xml"); }
    }

    /// <summary>The writable cache folder, ending in a separator (ConfigManager appends its file name).</summary>
    public static string localCachePath
    {
        get { return Path.Combine(Application.persistentDataPath, "cache") + "/"; }
    }

    /// <summary>The voice-room web service VoiceTalk uses and the page it reports new rooms to; both local.</summary>
    public static string voiceRoomApi = "http://127.0.0.1/respApi/room";
    public static string voiceRoomReport = "http://127.0.0.1/cehua/write.asp";
}
