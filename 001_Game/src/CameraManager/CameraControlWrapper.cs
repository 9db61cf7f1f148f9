/*
 * Holds plain value structs for camera shake and tween settings, a table of int effect ids, and an
 * enum naming three UI canvas cameras. None of them holds logic.
 */
using UnityEngine;

namespace CameraManager
{
    public struct CameraShakeParam
    {
        // direction为0时表示随机方向
        public Vector3    ShakingDirection;
        public float      A;
        public float      T;
        public float      Psi;
        public float      Time;
        public int      type;
    };

    public struct CameraTweenParam
    {
        public float      TweenTarget;
        public float      Time;
        public int      type;
    };

    public struct CameraTweenParamVec3
    {
        public Vector3      TweenTarget;
        public float      Time;
        public int      type;
    };

    /// <summary>
    /// The ids run 1 to 8: 1 to 3 sit beside shaker classes and 4 to 8 beside tweener classes, per
    /// the class named on each line.
    /// </summary>
    public static class CameraEffectId
    {
        public const int SIMPLE_HARMONIC_MOTION = 1;                       // SHMCameraShaker
        public const int ATTENUATION_SIMPLE_HARMONIC_MOTION = 2;           // SHM2CameraShaker
        public const int RECOIL = 3;                                       // RecoilCameraShaker
        public const int FOCUS_POINT_OFFSET_TWEENING = 4;                  // FocusPointOffsetCameraTweener
        public const int MAGNITUDE_TWEENING = 5;                           // MagnitudeCameraTweener
        public const int HORIZONTAL_ANGLE_TWEENING = 6;                    // HorizontalAngleCameraTweener
        public const int VERTICAL_ANGLE_TWEENING = 7;                      // VerticalAngleCameraTweener
        public const int FOV_TWEENING = 8;                                 // FOVCameraTweener
    };

    /// <summary>
    /// CHAT_ROOT_CANVAS_CAM is pinned to 0, and the other two follow implicitly as 1 and 2.
    /// </summary>
    public enum UGUI_CAM_TYPE
    {
        CHAT_ROOT_CANVAS_CAM = 0,//Hyper Link的相机
        ROOT_CANVAS_CAM,    //UI的相机
        HUD_CANVAS_CAM,     //hud数字的相机
    };
}
