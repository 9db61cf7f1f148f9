/*
 * Serializable config row keyed by protoid, with skill id and level, prefab, an int shaderName,
 * strike count and delay.
 */
using UnityEngine;
using System;


[Serializable]
public class CanBreakVo:IConfig<int>
{
	public  int       protoid  ;
	public  int       skillId     ;
	public  int       skillLevel    ;
	public  int       prefabId   ;
	public  int       shaderName    ;
	public  int       strikeCount   ;
	public  float       delay         ;
	
	
	public int GetKey()
    {
        return protoid;
    }

}
