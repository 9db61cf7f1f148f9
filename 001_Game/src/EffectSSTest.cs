/*
 * Test helper that keeps a list of spawned effects. Add creates an effect by id and, once its
 * resources load, plays it at the main role's position and records it. remove stops and releases
 * the oldest recorded effect, and Clear releases all of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectSSTest : MonoBehaviour 
{
	private List<IzCommonEffect> _list = new List<IzCommonEffect>();
	// Use this for initialization
	void Start () 
	{
		Debug.Log("特效测试");
	}
	
	public void Add(int id)
	{
		// An effect whose load fails is never added to the list.
		IzCommonEffect.ON_LOAD_RES_FINISH onFinish = ((kEffect, bSucceed, kArg) =>
		{
			if (bSucceed == true)
			{
				kEffect.Play(null);
				kEffect.m_kTRS.localPosition = EntityMainRole.Instance.position;
				_list.Add(kEffect);
			}
		});

		IzCommonEffect newEffect = IzCommonEffectManager.ms_kSig.CreateEffect((uint)id);
		newEffect.LoadResByType(onFinish);
	}
	public void remove()
	{
		if (_list.Count > 0)
		{
			var effect = _list[0];
			effect.Stop();
			effect.Release(true);
			_list.RemoveAt(0);
		}
	}
	
	public void Clear()
	{
		for( int i = 0; i < _list.Count; i++ )
		{
			var effect = _list[i];
			effect.Stop();
			effect.Release(true);
		}
		_list.Clear();
	}
}
