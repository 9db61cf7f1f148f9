/*
 * Keeps a talking flag that Update clears after 200 frames and endTalk clears at once, while
 * message appends incoming text to strs.
 */
using UnityEngine;


public class VoiceWord : SingletonMonoBehaviour<VoiceWord> {
	string strs="hello";
	string buttonworld="开始说话";
	bool isTalked = false;
	int count=0;
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (isTalked) 
		{
			count++;
			if(count>=200)
			{
				count=0;
				isTalked=false;
			}
		}
	}
	void endTalk( string str)
	{
		isTalked = false;
		count=0;
	}
	void message(string str)
	{
		strs += str;
	}
}
