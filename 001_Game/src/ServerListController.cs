/*
 * Lists the servers whose flag is 1 as toggles cloned from a template. When one is toggled, it
 * stores that server's debug, name, ip, port and id in PlayerPrefs, shows the server in the header
 * and sends the chosen ServerConfig to Lua. m_dictDataObjectMap links each cloned toggle to its
 * config and is how the selection handler finds the data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Engine;
using Engine.Utility;
using Game;

class ServerListController : MonoBehaviour
{
    Dictionary<GameObject, ServerConfig> m_dictDataObjectMap;

    GameObject m_kItemTemplate;
    GameObject m_kGrid;
    GameObject m_kListRoot;
    //--------PageState--------
    Image m_serverState;
    Text m_serverName;
    Text m_serverInfo;
    void Awake()
    {
        // The header starts by showing the server already held in GameConfig.
        m_serverName = gameObject.transform.FindChild("txtField").gameObject.GetComponent<Text>();
        m_serverName.text = GameConfig.serverName;
        m_serverInfo = gameObject.transform.FindChild("txtStateInfo").gameObject.GetComponent<Text>();
        m_serverInfo.text = GameConfig.serverIP;
        GameObject m_kScrollView = gameObject.transform.FindChild("ServerList").gameObject;
        m_kGrid = m_kScrollView.transform.FindChild("Grid").gameObject;
        m_kItemTemplate = m_kGrid.transform.FindChild("Template").gameObject;

        List<ServerConfig> serverInfoList = new List<ServerConfig>();
        m_dictDataObjectMap = new Dictionary<GameObject, ServerConfig>();

        Dictionary<uint, ServerConfig> m_kAllServer = Game.Global.serverConfig;
        int i = 0;
        foreach (KeyValuePair<uint, ServerConfig> sData in m_kAllServer)
        {
            serverInfoList.Add(sData.Value);
        }
        
        for (i = 0; i < serverInfoList.Count; i++)
        {
            // Entries with any other flag get no toggle and no map entry.
            if (serverInfoList[i].flag == 1)
            {
                GameObject itemObject = GameObjectExt.Instantiate(m_kItemTemplate) as GameObject;
                Toggle itemToggle = itemObject.GetComponent<Toggle>();
                Text name = itemObject.transform.FindChild("txtField").gameObject.GetComponent<Text>();
                Text info = itemObject.transform.FindChild("txtStateInfo").gameObject.GetComponent<Text>();
                name.text = serverInfoList[i].name;
                info.text = serverInfoList[i].ip;

				// The listener ignores which toggle fired and reads the selection from the
				// EventSystem instead.
				itemToggle.onValueChanged.AddListener(OnServerSelect);
				
                itemObject.transform.SetParentExt(m_kGrid.transform);

                m_dictDataObjectMap.Add(itemObject, serverInfoList[i]);
            }
        }

        m_kItemTemplate.SetActiveExt(false);
    }
    void Start() { }
    /// <summary>
    /// Runs on every value change, whether flag is true or false; the currently selected object
    /// must be a cloned item, or the dictionary lookup throws KeyNotFoundException.
    /// </summary>
    void OnServerSelect(bool flag)
    {
        GameObject go = EventSystem.current.currentSelectedGameObject;
        string tempDebug = m_dictDataObjectMap[go].debug.ToString();
        // String values are URL-escaped before they are saved.
        PlayerPrefs.SetString("debug", WWW.EscapeURL(tempDebug));
        string tempName = m_dictDataObjectMap[go].name.ToString();
        PlayerPrefs.SetString("name", WWW.EscapeURL(tempName));
        string tempIp = m_dictDataObjectMap[go].ip.ToString();
        PlayerPrefs.SetString("ip", WWW.EscapeURL(tempIp));
        string tempPort = m_dictDataObjectMap[go].port.ToString();
        PlayerPrefs.SetString("port", WWW.EscapeURL(tempPort));
        uint tempId = m_dictDataObjectMap[go].id;
        // The uint id is cast to int, so ids above int.MaxValue are stored as negative numbers.
        PlayerPrefs.SetInt("id", (int)tempId);
		PlayerPrefs.Save ();
        m_serverName.text = m_dictDataObjectMap[go].name;
        m_serverInfo.text = m_dictDataObjectMap[go].ip;

		Engine.GameDispatcher.DispatchToLua(Engine.CSharpGameEvent.UI_EVENT_SERVERSELECT_SELECTED, m_dictDataObjectMap[go]);
    }
}
