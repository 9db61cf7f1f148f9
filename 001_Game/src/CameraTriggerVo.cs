/*
 * Config row keyed by protoId; the Target fields are filled by CameraTriggerModel.ParseConfig from
 * cameraTargetParam after loading.
 */
using UnityEngine;


public class CameraTriggerVo : IConfig<int>
{
    public int protoId;
    public int prefabId;
    public string cameraTargetParam;
    public float eplased;
    public float TargetMagnitude;
    public float TargetHorizontalAngle;
    public float TargetVerticalAngle;
    public float TargetFOV;
    public Vector3 TargetOffset;

     public int GetKey()
    {
        return protoId;
    }
}
