/*
 * Scene editor marker for bosses; it adds no fields to SceneEditorBase.
 */
using UnityEngine;

public class SceneTypeBoss : SceneEditorBase {

   
}
