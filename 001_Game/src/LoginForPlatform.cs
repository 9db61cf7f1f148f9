/*
 * Draws a one-time immediate-mode login panel: Start opens it and prefills the account field from
 * the first entry of the current server info, and OnGUI redraws the field every frame until the
 * button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine;

#region Other Namespace

using Engine.Utility;
using Protocol;

#endregion

public class LoginForPlatform : MonoBehaviour
{
    string account = "";
    bool open = false;
    string[] serverInfo = new string[3];

	// Use this for initialization
	void Start () 
    {
	    open = true;
        serverInfo = AccountConfig.Instance.GetCurrentServer();
        account = serverInfo[0];
	}
	

	void OnGUI()
	{
        if (open)
        {
            GUILayout.BeginArea(new Rect(240, 200, 600, 800));
		    GUILayout.BeginHorizontal();
		    GUILayout.Label("账号",GUILayout.Width(30));
		    account = GUILayout.TextField(account,150,GUILayout.Width(160));
		    GUILayout.EndHorizontal();

            // The click stores the typed account, raises the show-window event to Lua, and clears
            // open so the panel stops drawing.
            if (GUI.Button(new Rect(200, 0, 100, 40), "登录"))
            {
                AccountConfig.Instance.currentAccountID = account;
                

                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10002);
                open = false;
                
            }

            GUILayout.EndArea();
        }
	}

}
