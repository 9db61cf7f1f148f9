/*
 * Gathers its direct children's RectTransforms into a list at Awake and logs its own rect width.
 */
using UnityEngine;
using System.Collections.Generic;

public class UGUIComponentAutoSize : MonoBehaviour {
	private List<RectTransform> m_lChildList;
	void Awake () {
		m_lChildList = new List<RectTransform>();
		int nCount = gameObject.transform.childCount;
		for (int i = 0; i < nCount; ++i){
			m_lChildList.Add(gameObject.transform.GetChild(i) as RectTransform);
		}
		Logger.Log((gameObject.transform as RectTransform).rect.width);
	}
}
