/*
 * Scene editor marker for triggers; it adds no fields to SceneEditorBase.
 */
using UnityEngine;

public class SceneTypeTrigger : SceneEditorBase{
    
}
