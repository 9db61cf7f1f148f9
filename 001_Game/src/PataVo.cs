/*
 * Serializable pata config row; PataModel groups rows by type, then by pataId.
 */
using UnityEngine;

[System.Serializable]
public class PataVo
{	
	public int pataId;
    public int type;
    public int sceneId;
    public string desc;
}
