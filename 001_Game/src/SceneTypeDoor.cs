/*
 * Scene editor marker for doors; it adds no fields to SceneEditorBase.
 */
using UnityEngine;

public class SceneTypeDoor : SceneEditorBase {
	
}
