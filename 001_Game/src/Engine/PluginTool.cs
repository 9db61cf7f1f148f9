/*
 * Stand-in for the bridge to the native platform SDK (Android/iOS): login, statistics, exit and
 * alert dialogs, share, voice recording and playback, the message config. This PC build has no
 * native side, so nothing here calls out: each call is written to the log and the state it sets is
 * kept. On the PC path the account comes from the LoginForPlatform box (LoginModel adds it), not
 * from Login, as the game does on PC. downLittleVoume/restoreVolume are what the SDK would call
 * around voice playback. The recorder records silence: StopTalk hands PluginCBTool's
 * talkWordMessageCallBack the clip held since StartToRecordVoice, a blank AMR clip (its header and
 * a no-data frame for each 20 ms) kept as persistentDataPath/voice/record.amr, with its length in
 * whole seconds as its text.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Engine
{
    public class PluginTool
    {
        private static PluginTool s_kInstance;

        public Action<bool> downLittleVoume;
        public Action restoreVolume;

        private bool m_bDebug;
        private string m_strMessageConfig;
        private float m_fRecordStart;

        public static PluginTool Instance
        {
            get
            {
                if (s_kInstance == null)
                    s_kInstance = new PluginTool();
                return s_kInstance;
            }
        }

        public void Init()
        {
            Logger.Log("[PluginTool] Init: no native platform SDK on this build");
        }

        public void OpenMessage(string messageConfig)
        {
            m_strMessageConfig = messageConfig;
        }

        public void OpenDebug(bool isDebug)
        {
            m_bDebug = isDebug;
            Logger.Log("[PluginTool] OpenDebug " + isDebug);
        }

        public void Login()
        {
            Logger.Log("[PluginTool] Login: no platform login on this build, the account comes from LoginForPlatform");
        }

        public void ShowExitDialog()
        {
            Logger.Log("[PluginTool] ShowExitDialog");
        }

        public void ShowAlert(string message, AlertType type)
        {
            Logger.LogWarn("[PluginTool] " + type + ": " + message);
        }

        public void LogEnterGame(string roleId, string roleName, string level, string serverId, string serverName)
        {
            Logger.Log("[PluginTool] LogEnterGame", roleId, roleName, level, serverId, serverName);
        }

        public void LogRoleLevel(string level, string serverId)
        {
            Logger.Log("[PluginTool] LogRoleLevel", level, serverId);
        }

        public void StartToRecordVoice()
        {
            m_fRecordStart = Time.realtimeSinceStartup;
            Logger.Log("[PluginTool] StartToRecordVoice");
        }

        public void StopTalk()
        {
            float seconds = Time.realtimeSinceStartup - m_fRecordStart;
            byte[] clip = new byte[6 + Mathf.RoundToInt(seconds * 50)];
            Encoding.ASCII.GetBytes("#!AMR\n").CopyTo(clip, 0);
            for (int i = 6; i < clip.Length; i++)
                clip[i] = 0x7C;
            string path = Path.Combine(Application.persistentDataPath, "voice", "record.amr");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, clip);
            Logger.Log("[PluginTool] StopTalk: recorded " + seconds.ToString("0.0") + " s, " + clip.Length + " bytes");
            PluginCBTool.Instance.talkWordMessageCallBack(path, Mathf.RoundToInt(seconds).ToString(), clip);
        }

        public void PlayRecordVoice(string voiceId)
        {
            Logger.Log("[PluginTool] PlayRecordVoice " + voiceId);
        }

        public void ShareIcon(string title, string content)
        {
            Logger.Log("[PluginTool] ShareIcon", title, content);
        }

        public void ShareImage(string title, string content)
        {
            Logger.Log("[PluginTool] ShareImage", title, content);
        }
    }
}
