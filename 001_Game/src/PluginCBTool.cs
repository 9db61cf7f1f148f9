/*
 * Stand-in for the receiver of the native platform SDK's callbacks, a component on the Driver
 * object. On a device the SDK would raise loginCallBack ("user|uid|ext|isSwitch|platform"),
 * lifeCycleCallBack (a LIFE_CYCLE number), talkWordMessageCallBack and onVolumeChange; this PC
 * build has no native side, so only the recorder stand-in (PluginTool.StopTalk) raises one,
 * talkWordMessageCallBack (the PC login goes through LoginForPlatform).
 * Voice messages from the server are kept as files under persistentDataPath/voice.
 */
using System;
using System.IO;
using UnityEngine;

public class PluginCBTool : SingletonMonoBehaviour<PluginCBTool>
{
    public Action<string> lifeCycleCallBack;
    public Action<string> loginCallBack;
    public Action<string, string, byte[]> talkWordMessageCallBack;
    public Action<string> onVolumeChange;
    public bool m_isAutoPlayTalk;

    public void WriteVoiceToFile(byte[] voiceData, uint voiceId)
    {
        string path = VoicePath(voiceId);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, voiceData);
    }

    public bool VoiceFileExists(uint voiceId)
    {
        return File.Exists(VoicePath(voiceId));
    }

    private static string VoicePath(uint voiceId)
    {
        return Path.Combine(Application.persistentDataPath, "voice", voiceId.ToString());
    }
}
