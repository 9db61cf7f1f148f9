/*
 * Runs the inspector-entered Cmd once whenever RunNow is set, then clears RunNow. Commands longer
 * than two characters starting with "##" go to the GM processor, and those starting with "$$" go
 * out as a chat request. LoggerFlag stores its bool as a string in PlayerPrefs.
 */
using UnityEngine;
using Engine;
using Command;

using UnityEngine;
using UnityEngine.Rendering;

using System.Security;

using System.Text;
using Command;
using Game;

public class TestClientExeCmd : MonoBehaviour {

	public string Cmd = "";
	public bool RunNow = false;

	public  bool m_bLoggerFlag = false;

	private string key = "LoggerFlag";

	public bool LoggerFlag
	{
		set
		{
			PlayerPrefs.SetString(key,value?"true":"false");			
		}
		get
		{
			if(PlayerPrefs.GetString(key) == "true")
				return true;
			return false;
		}
	}

	// Use this for initialization
	void Start () {
		RunNow = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (RunNow)
		{	 
			if (Cmd.Length > 2 && Cmd.Substring(0, 2) == "##")
			{
				Singleton<GMCommand>.Instance.ProcessCliGMCommand(Cmd);
			}
			else if(Cmd.Length > 2 && Cmd.Substring(0,2) == "$$")
			{
				ProtoRequest.ReqNonprivateChat(1, Cmd,null);
				
			}
			RunNow = false;
		}
	}
}
