/*
 * The indices of the scene's named layers, looked up by name as the code does with
 * LayerMask.NameToLayer, so the same layer is found both ways.
 */
using UnityEngine;

public static class LayerName
{
    public static readonly int iModelLayer = LayerMask.NameToLayer("ModelLayer");
    public static readonly int iNPCLayer = LayerMask.NameToLayer("NPCLayer");
    public static readonly int iSceneLayer = LayerMask.NameToLayer("SceneLayer");
    public static readonly int iEffectLayer = LayerMask.NameToLayer("EffectLayer");
    public static readonly int iGroundLayer = LayerMask.NameToLayer("GroundLayer");
    public static readonly int iWallLayer = LayerMask.NameToLayer("WallLayer");
    public static readonly int iAirWallLayer = LayerMask.NameToLayer("AirWallLayer");
    public static readonly int iHinderLayer = LayerMask.NameToLayer("HinderLayer");
    public static readonly int iShadowProjectorLayer = LayerMask.NameToLayer("ShadowProjectorLayer");
    public static readonly int iOffScreenRenderingLayer = LayerMask.NameToLayer("OffScreenRenderingLayer");
    public static readonly int iFrontObject = LayerMask.NameToLayer("FrontObject");
    public static readonly int iUILayer = LayerMask.NameToLayer("UI");
}
