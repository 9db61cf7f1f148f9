/*
 * Scene editor marker for blocks; it adds no fields to SceneEditorBase.
 */
using UnityEngine;

public class SceneTypeBlock : SceneEditorBase
{
   
}
