/*
 * Window ids (ModuleType numbers) that C# code opens or closes by name; the number leads each name. Open shows the
 * windows C# draws itself when a window request (C2L_WINDOW_EVENT_SHOW_WINDOW) names them, in place of the Lua window
 * scripts: the chat window, started in the mode and with the partner its ChattingStartupParam names (none: the
 * channels); the newbie guide, whose first step puts a copy of the main view's menu button over the guide panel
 * (GuideManager); the competitive panel with its battle cards. Each is loaded under the UI canvas once and stays.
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
    static bool s_guideShown, s_competitiveShown;

    /// <summary>Opens the window a request (its id, then its param) names when C# draws it; false for any other.</summary>
    public static bool Open(object[] args)
    {
        object param = args.Length > 1 ? args[1] : null;
        switch (Convert.ToInt32(args[0]))
        {
            case ModuleType.CHAT_PANEL:
                if (s_chat != null)
                    s_chat.StartUp(param);
                else
                    ResourceManager.Instance.LoadUI("UGUIChatPanel", GameTools.UICanvas.transform, go =>
                    {
                        s_chat = go.GetComponent<ChatPanel>();
                        s_chat.InitPanel();
                        s_chat.StartUp(param);
                    });
                return true;
            case ModuleType.NEWBIE_PANEL:
                if (!s_guideShown)
                    ResourceManager.Instance.LoadUI("UGUINewbiePanel", GameTools.UICanvas.transform, go =>
                    {
                        GuideManager guide = go.AddComponent<GuideManager>();
                        guide.m_kBtnParent = go;
                        guide.m_kBtnGuide = MainView.Instance.mainView.transform.FindChild("ResBar/btn_Menu").GetComponent<Button>();
                    });
                s_guideShown = true;
                return true;
            case ModuleType.COMPETITIVE_PANEL:
                if (!s_competitiveShown)
                    ResourceManager.Instance.LoadUI("UGUICompetitivePanel", GameTools.UICanvas.transform, go => { });
                s_competitiveShown = true;
                return true;
        }
        return false;
    }
}
