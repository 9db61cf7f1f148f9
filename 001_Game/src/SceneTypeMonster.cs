/*
 * Scene editor marker for monsters; it adds no fields to SceneEditorBase.
 */
using UnityEngine;

public class SceneTypeMonster : SceneEditorBase {
	
}
