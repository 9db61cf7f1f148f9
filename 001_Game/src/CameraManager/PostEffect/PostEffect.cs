/*
 * The camera's image effects. Each is a component on a camera that, in the engine, renders the
 * camera's picture through its material while it is enabled; ApplyEffect turns it on and
 * RemoveEffect off. There is no renderer behind this build, so they keep their values and their
 * on/off state and draw nothing. IAmHit's flash does fade: Hit sets AlphaAdjust to 1, and it falls
 * back to 0 over FadeTime seconds, when the effect turns itself off.
 */
using UnityEngine;

namespace CameraManager.PostEffect
{
    public class PostEffectBase : MonoBehaviour
    {
        public void ApplyEffect()
        {
            enabled = true;
        }

        public void RemoveEffect()
        {
            enabled = false;
        }
    }

    /// <summary>Red flash when the main role is shot.</summary>
    public class IAmHit : PostEffectBase
    {
        public float AlphaAdjust = 0f;
        public float FadeTime = 0.5f;

        public void Hit()
        {
            AlphaAdjust = 1f;
            ApplyEffect();
        }

        void Update()
        {
            if (AlphaAdjust <= 0f)
                return;

            AlphaAdjust -= FadeTime > 0f ? Time.deltaTime / FadeTime : AlphaAdjust;
            if (AlphaAdjust <= 0f)
            {
                AlphaAdjust = 0f;
                RemoveEffect();
            }
        }
    }

    /// <summary>Grey picture (the main role is dead).</summary>
    public class BlackAndWhite : PostEffectBase
    {
    }

    public class MotionBlur : PostEffectBase
    {
        public RenderTexture DepthBuffer;
    }

    /// <summary>Lays the off-screen rendered layer over the camera's picture.</summary>
    public class RenderResultMerge : PostEffectBase
    {
        public Material PostMat;
    }

    public class RadialBlur : PostEffectBase
    {
        public Material PostMat;
        public float A;
        public Vector4 Center;
    }
}
