/*
 * Applies a shader from ShaderMapper, chosen by id, to the materials of up to four parts of an
 * entity: body, head, and left and right weapon. The Origin fields hold the shaders those parts
 * had before, as set by the caller.
 */
using UnityEngine;

namespace Buff
{
    class ShaderEffect : IBuffEffect
    {
        public GameObject AttachTarget;
        public GameObject TargetHead;
        public GameObject TargetLeftHandWeapon;
        public GameObject TargetRightHandWeapon;

        public ShaderWrapper OriginTargetShader = null;
        public ShaderWrapper OriginTargetHeadShader = null;
        public ShaderWrapper OriginTargetWeaponShader = null;

        public void InitEffect(object param = null)
        {
            // param must be a boxed int; null or any other type throws on the cast.
            var shaderId = (int)param;
            // Each of these checks returns early, changing nothing, when a part is present but its
            // original shader is not recorded. Body, head and right weapon are checked this way;
            // the left weapon is not.
            if (OriginTargetShader == null)
            {
                if (AttachTarget != null)
                {
                    return;
                }
            }
            if (OriginTargetHeadShader == null)
            {
                if (TargetHead != null)
                {
                    return;
                }
            }
            if (OriginTargetWeaponShader == null)
            {
                if (TargetRightHandWeapon != null)
                {
                    return;
                }
            }

            // An id missing from ShaderIDMap also leaves every material unchanged.
            if (!Singleton<ShaderMapper>.Instance.ShaderIDMap.ContainsKey(shaderId))
            {
                return;
            }

            //使用
            var targetWrapper = Singleton<ShaderMapper>.Instance.ShaderIDMap[shaderId];

            // Reading renderer.material gives that renderer its own material instance, so other
            // objects sharing the material are not changed.
            if (AttachTarget != null) targetWrapper.ApplyShader(AttachTarget.renderer.material);
            if (TargetHead != null) targetWrapper.ApplyShader(TargetHead.renderer.material);
            if (TargetRightHandWeapon != null) targetWrapper.ApplyShader(TargetRightHandWeapon.renderer.material);
            if (TargetLeftHandWeapon != null) targetWrapper.ApplyShader(TargetLeftHandWeapon.renderer.material);
            
            
        }
        public void Clear()
        {
            if (AttachTarget != null && OriginTargetShader != null) return;
            if (TargetHead != null && OriginTargetHeadShader != null) return;
            if (TargetLeftHandWeapon != null && OriginTargetWeaponShader != null) return;
            if (TargetRightHandWeapon != null && OriginTargetWeaponShader != null) return;


        }


    }
}
