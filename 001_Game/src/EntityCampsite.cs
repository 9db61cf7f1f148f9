/*
 * Declares a class with only an empty constructor.
 */
using UnityEngine;
using CrazyDialog;
using AI;
using Helper;
using Module;
using ScriptTableWrap;
using Engine;
using Engine.Utility;

public class EntityCampsite
{
	public EntityCampsite()
	{
	}
}
