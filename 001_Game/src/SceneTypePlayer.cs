/*
 * Scene editor marker for players; it adds no fields to SceneEditorBase.
 */
using UnityEngine;

public class SceneTypePlayer : SceneEditorBase{
    
}
