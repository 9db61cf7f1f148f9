/*
 * Scene editor marker for NPCs; it adds no fields to SceneEditorBase.
 */
using UnityEngine;

public class SceneTypeNPC : SceneEditorBase {
	
}
