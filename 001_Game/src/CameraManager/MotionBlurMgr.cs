/*
 * Holds a motion-blur post effect on the main camera and switches it on and off. SetUpMotionBlur
 * must run before MotionBlurOn is set, because the setter uses the component without a null check.
 * Turning it on also forces the shared depth camera on and hands that camera's depth texture to
 * the effect.
 */
using UnityEngine;

namespace CameraManager
{
    // Some in-battle skills can use motion blur as FX-expression.
    public class MotionBlurMgr
    {
        private bool m_bIsActive = false;
        private PostEffect.MotionBlur m_postMotionBlur = null;

        public MotionBlurMgr ()
        {
        }

        public void SetUpMotionBlur ()
        {
            // The component starts disabled, so nothing blurs until MotionBlurOn is set.
            m_postMotionBlur = Singleton<CameraMgr>.Instance.MainCamera.gameObject.AddComponent<PostEffect.MotionBlur> ();
            m_postMotionBlur.enabled = false;
        }

        public PostEffect.MotionBlur PostCtrl {
            set {
                m_postMotionBlur = value;
            }

            get {
                return m_postMotionBlur;
            }
        }

        public bool MotionBlurOn {

            set {
                m_bIsActive = value;

                if (m_bIsActive) {
                    // check depth camera is active
                    if (!Singleton<CameraMgr>.Instance.DepthCamOn) {
                        Singleton<CameraMgr>.Instance.DepthCamOn = true;
                    }
                    // The depth texture is read only after DepthCamOn has been forced true, so the
                    // effect gets the texture of an active depth camera.
                    m_postMotionBlur.DepthBuffer = Singleton<CameraMgr>.Instance.DepthTexture;
                    m_postMotionBlur.ApplyEffect ();
                } else {
                    m_postMotionBlur.RemoveEffect ();
                }
            }

            get {
                return m_bIsActive;
            }
        }
    }
}
