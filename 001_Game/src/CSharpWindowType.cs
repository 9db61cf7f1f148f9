/*
 * Window ids (ModuleType numbers) that C# code opens or closes by name; the number leads each name. Open shows the
 * windows C# draws itself when a window request (C2L_WINDOW_EVENT_SHOW_WINDOW) names them, in place of the Lua window
 * scripts: the chat window, started in the mode and with the partner its ChattingStartupParam names (none: the
 * channels); the newbie guide, whose first step puts a copy of the main view's menu button over the guide panel
 * (GuideManager); the competitive panel with its battle cards. Each is loaded under the UI canvas once; the chat window
 * closes from the main view's close image and the guide panel at its step's end (Close), and both are shown again.
 */
using System;
using Engine;
using UnityEngine;
using UnityEngine.UI;

public static class CSharpWindowType
{
    public const int _10053_Window_DungonPassResult_Anim = ModuleType.CHECKPOINT_PANEL;
    public const int _10059_Window_PvpTower_Jiesuan = ModuleType.PVP_TOWER_CALU_AWARD_PANEL;

    static ChatPanel s_chat;
    static GameObject s_guide;
    static bool s_competitiveShown;

    /// <summary>Opens the window a request (its id, then its param) names when C# draws it; false for any other.</summary>
    public static bool Open(object[] args)
    {
        object param = args.Length > 1 ? args[1] : null;
        switch (Convert.ToInt32(args[0]))
        {
            case ModuleType.CHAT_PANEL:
                Show(ModuleType.CHAT_PANEL, s_chat == null ? null : s_chat.gameObject, "UGUIChatPanel", true, go =>
                {
                    if (s_chat == null)
                    {
                        s_chat = go.GetComponent<ChatPanel>();
                        s_chat.InitPanel();
                    }
                    s_chat.StartUp(param);
                    DataEntry.chatModel.ChatPanelOpened = true;
                    MainView.Instance.SetChatCloseShow(true);
                });
                return true;
            case ModuleType.NEWBIE_PANEL:
                Show(ModuleType.NEWBIE_PANEL, s_guide, "UGUINewbiePanel", false, go =>
                {
                    s_guide = go;
                    GuideManager guide = go.AddComponent<GuideManager>();
                    guide.m_kBtnParent = go;
                    guide.m_kBtnGuide = MainView.Instance.mainView.transform.FindChild("ResBar/btn_Menu").GetComponent<Button>();
                });
                return true;
            case ModuleType.COMPETITIVE_PANEL:
                if (!s_competitiveShown)
                    ResourceManager.Instance.LoadUI("UGUICompetitivePanel", GameTools.UICanvas.transform, go => { });
                s_competitiveShown = true;
                return true;
        }
        return false;
    }

    /// <summary>
    /// Shows a window loaded before, or loads it. A cached one (the chat window) is told to the window cache as the Lua
    /// windows were, which stops the main role and pauses touch while it is open; the guide panel, which comes by itself
    /// for a new role, is not.
    /// </summary>
    static void Show(int id, GameObject window, string name, bool cached, Action<GameObject> shown)
    {
        if (window != null)
        {
            window.SetActive(true);
            if (cached)
                CacheEvent(CSharpGameEvent.WINDOW_CACHEMANAGE_OPEN_WINDOW, window, id);
            shown(window);
        }
        else
            ResourceManager.Instance.LoadUI(name, GameTools.UICanvas.transform, go =>
            {
                if (cached)
                    CacheEvent(CSharpGameEvent.WINDOW_CACHEMANAGE_CREATE_WINDOW, go, id);
                shown(go);
            });
    }

    /// <summary>Closes the chat window (the main view's close image) or the guide panel (its step's end) if it is open.</summary>
    public static void Close(int id)
    {
        GameObject window = id == ModuleType.CHAT_PANEL ? (s_chat == null ? null : s_chat.gameObject) : s_guide;
        if (window == null || !window.activeSelf)
            return;
        if (id == ModuleType.CHAT_PANEL)
        {
            s_chat.Clear();
            DataEntry.chatModel.ChatPanelOpened = false;
            MainView.Instance.SetChatCloseShow(false);
        }
        else
        {
            // The step's copy of its button goes with it; the next step makes its own.
            GuideManager guide = window.GetComponent<GuideManager>();
            window.transform.FindChild(guide.m_kBtnGuide.name + "(Clone)").gameObject.Destroy();
            guide.Destroy();
        }
        window.SetActive(false);
        if (id == ModuleType.CHAT_PANEL)
            CacheEvent(CSharpGameEvent.WINDOW_CACHEMANAGE_CLOSE_WINDOW, window, id);
    }

    static void CacheEvent(string evt, GameObject window, int id)
    {
        GameDispatcher.Dispatch<object>(evt, new LuaEventParams.WindowManageParam { Target = window, ModuleId = id });
    }
}
