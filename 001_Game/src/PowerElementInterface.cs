/*
 * Lets an element hand over its target as a GameObject or a RectTransform.
 */
using UnityEngine;

interface PowerElementInterface {
	GameObject GetTarget();
	RectTransform GetTargetTrans();
}
