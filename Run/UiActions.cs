// The player's actions on the interface (see Actions.cs): reading what a UI object shows, typing into an input box, and
// opening the C# windows that the game's Lua scripts opened (those scripts are not in the repository) through the C#
// entries they called.
using Engine;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    /// <summary>Says the text a UI object shows, or the number drawn under it as one digit image a child.</summary>
    static void Read(string path)
    {
        GameObject target = GameObject.Find(path);
        if (target == null)
        {
            Say("player: nothing to read at " + path);
            return;
        }
        Text text = target.GetComponent<Text>();
        string shown = "";
        if (text != null)
            shown = text.text;
        else
            foreach (Transform digit in target.transform)
                if (digit.gameObject.activeSelf)
                    shown += digit.name;
        Say("reads: " + path + " = " + shown);
    }

    static void Type(string path, string text)
    {
        GameObject target = GameObject.Find(path);
        if (target == null || target.GetComponent<InputField>() == null)
            Say("player: no input box at " + path);
        else
            target.GetComponent<InputField>().text = text;
    }

    static void Open(string window)
    {
        string url = URLConst.GetUI(window);
        ResourceManager.Instance.DownLoadBundle(url, o =>
        {
            GameObject go = ResourceManager.GetGameObject(url);
            bool layer = window == "UIAlertCanvas" || window == "UIMenuCanvas";
            go.transform.SetParent(GameObject.Find(layer ? "UGUIRootCanvas" : "UGUIRootCanvas/UICanvas").transform, false);
            if (window == "UIAlertCanvas")
            {
                // AlertManager is internal to the game's assembly.
                System.Type alerts = typeof(GameApp).Assembly.GetType("AlertManager");
                alerts.GetMethod("SetAlertLayer").Invoke(alerts.GetMethod("GetInstance").Invoke(null, null), new object[] { go });
            }
            if (window == "UIMenuCanvas")
                MenuManager.GetInstance().InitPanel(go.transform.Find("MenuPanel").gameObject);
            ChatPanel chat = go.GetComponent<ChatPanel>();
            if (chat != null)
            {
                chat.InitPanel();
                chat.StartUp(null);
            }
            Say("opened: " + window);
        }, 100);
    }
}
