// Stand-in for the team voice-channel plugin (VoiceTalk drives it); the voice service cannot be had. It keeps what the calls
// set (login, joined channel, talking, muted, talk mode) and sends no voice, so the traffic sent stays "0"; it calls no
// callback back.
public enum TalkMode
{
    FREE,
    ADMINONLY,
}

public static class VoiceChannelPlugin
{
    static string appKey, userName, callbackObject, channel;
    static bool debugLog, talking, muted;
    static TalkMode talkMode = TalkMode.FREE;

    public static void SetDebugLog(bool on) => debugLog = on;
    public static void Init(string key) => appKey = key;
    public static void SetLoginInfo(string user, string nickname) => userName = user;
    public static void AddCallback(string gameObjectName) => callbackObject = gameObjectName;
    public static void JoinChannel(string roomId) => channel = roomId;
    public static void ExitChannel() { channel = null; talking = false; }
    public static void Exit() { ExitChannel(); appKey = null; }
    public static void StartTalking() => talking = channel != null;
    public static void StopTalking() => talking = false;
    public static string GetCurrentVoiceTrafficSend() => "0";
    public static void Mute() => muted = true;
    public static void Restore() => muted = false;
    public static void SetChannelTalkMode(TalkMode mode) => talkMode = mode;
    public static void RequestUserNickname(string[] userIds) { }
}
