/*
 * Renders the model, front-object and off-screen layers through a second, hidden camera into two
 * low-resolution render textures, then merges the colour result into the main camera's image
 * through a RenderResultMerge post effect. SetUpCamera builds the hidden camera and the disabled
 * merge effect once. Setting CamOn true strips those layers from the main camera, allocates the
 * textures and hooks RenderOffScreenImg onto the main camera's pre-render event; setting it false
 * undoes each step. Each frame the hook clears both textures, writes scene depth into the
 * low-resolution depth target, and then draws the off-screen layer against that depth so front
 * geometry hides it.
 */
using UnityEngine;

namespace CameraManager
{
    public class OffScreenRenderingMgr
    {
        private GameObject m_objCamNode;
        private Transform m_transCam;
        private Camera m_camOffScreenRenderingCam;
        private RenderTexture m_texLowResDepth;
        private RenderTexture m_texTargetImg;

        /// <summary>
        /// Fraction of the screen size used for both render textures. On a 1920x1080 screen, CamOn
        /// allocates 240x135 textures.
        /// </summary>
        private float m_fResolutionScale = 0.125f;

        private PostEffect.RenderResultMerge m_postResultMerge = null;
        private Material m_matResultMerge = null;

        private bool m_bIsActive = false;

        public OffScreenRenderingMgr ()
        {
        }

        public void SetUpCamera ()
        {
            m_objCamNode = new GameObject ();
            m_objCamNode.name = "OffScreenRenderingCam";
            m_camOffScreenRenderingCam = m_objCamNode.AddComponent<Camera> ();
            m_transCam = m_objCamNode.GetComponent<Transform> ();



            // set render mask
            m_camOffScreenRenderingCam.clearFlags = CameraClearFlags.Nothing;
            m_camOffScreenRenderingCam.backgroundColor = new Color (0, 0, 0, 0);
            ResetCameraParam ();
            // The camera is disabled, so it draws only when RenderOffScreenImg calls Render
            // explicitly.
            m_camOffScreenRenderingCam.enabled = false;
                
            m_objCamNode.AddComponent<DepthCamera> ();
                
            Object.DontDestroyOnLoad (m_objCamNode);

            // result merge post effect setup
            m_postResultMerge = Singleton<CameraMgr>.Instance.MainCamera.gameObject.AddComponent<PostEffect.RenderResultMerge> ();
            m_matResultMerge = new Material (Shaders.Find ("PostEffect/RenderResultMerge"));
            m_postResultMerge.PostMat = m_matResultMerge;
            m_postResultMerge.enabled = false;
        }

        public void ResetCameraParam ()
        {
            // Copies the main camera's clip planes and field of view so both cameras project depth
            // the same way. CamOn calls this again on each enable, so later changes to the main
            // camera are picked up.
            Cam.nearClipPlane = Singleton<CameraMgr>.Instance.MainCamera.nearClipPlane;
            Cam.farClipPlane = Singleton<CameraMgr>.Instance.MainCamera.farClipPlane;
            Cam.fieldOfView = Singleton<CameraMgr>.Instance.MainCamera.fieldOfView;
        }

        public void RenderOffScreenImg ()
        {
			// 1. clear screen with black!
			Cam.cullingMask = 1 << LayerMask.NameToLayer ("Nothing");
			Cam.clearFlags = CameraClearFlags.SolidColor;
			Cam.backgroundColor = new Color (0, 0, 0, 0);
			Cam.targetTexture = m_texTargetImg;
			Cam.Render ();
			
			// 2.save depth buffer
			Cam.backgroundColor = new Color (1, 1, 1, 1);
			Cam.targetTexture = m_texLowResDepth;
			Cam.Render ();
			
			// 3. depth map capturing 
			Cam.clearFlags = CameraClearFlags.Nothing;
			Cam.cullingMask = 1 << LayerName.iModelLayer | 1 << LayerName.iFrontObject;

			Cam.targetTexture = m_texLowResDepth;
			// Draws the model and front-object layers with the depth shader onto the white-cleared
			// depth target without clearing it, which fills its depth buffer for the next pass.
			Cam.RenderWithShader (Shaders.Find ("Custom/DepthRenderer"), null);
			
			// 4. final image capturing			
			Cam.cullingMask = 1 << LayerName.iOffScreenRenderingLayer;
            // Colour goes to the target image, but depth testing uses the buffer filled in step 3.
            // Off-screen objects behind models or front objects are therefore hidden.
            Cam.SetTargetBuffers (m_texTargetImg.colorBuffer, m_texLowResDepth.depthBuffer);
			Cam.Render ();
		}

        public bool CamOn {
            get {
                return m_bIsActive;
            }

            set {
                m_bIsActive = value;
                m_postResultMerge.enabled = value;

                if (value) {
                    // render front objects include wall and other shit by lower resolution
                    Singleton<CameraMgr>.Instance.MainCamera.cullingMask &= ~(1 << LayerName.iOffScreenRenderingLayer | 1 << LayerName.iFrontObject);
                    
                    ResetCameraParam ();

                    // Sizes are read from the screen at enable time, so a resolution change takes
                    // effect on the next enable.
                    m_texLowResDepth = new RenderTexture (Mathf.FloorToInt (Screen.width * m_fResolutionScale), Mathf.FloorToInt (Screen.height * m_fResolutionScale), 24, RenderTextureFormat.ARGB32);
                    m_texTargetImg = new RenderTexture (Mathf.FloorToInt (Screen.width * m_fResolutionScale), Mathf.FloorToInt (Screen.height * m_fResolutionScale), 24, RenderTextureFormat.ARGB32);

                    m_matResultMerge.SetTexture ("_SecondaryTex", m_texTargetImg);
                    
                    // This handler must be removed with -= in the false branch; otherwise
                    // RenderOffScreenImg would keep running against released textures.
                    Singleton<CameraMgr>.Instance.CameraCtrl.onPreRender += RenderOffScreenImg;
                } else {
                    Singleton<CameraMgr>.Instance.MainCamera.cullingMask |= 1 << LayerName.iOffScreenRenderingLayer | 1 << LayerName.iFrontObject;

                    if (m_texLowResDepth != null) {
                        m_texLowResDepth.Release ();
                        m_texLowResDepth = null;
                    }
                    if (m_texTargetImg != null) {
                        m_texTargetImg.Release ();
                        m_texTargetImg = null;
                    }
                    
                    Singleton<CameraMgr>.Instance.CameraCtrl.onPreRender -= RenderOffScreenImg;
                }
            }
        }

        public Camera Cam {
            get {
                return m_camOffScreenRenderingCam;
            }
        }

        public RenderTexture DownSamplingDepth {
            get {
                return m_texLowResDepth;
            }
        }

        public RenderTexture TargetTexture {
            get {
                return m_texTargetImg;
            }
        }
    }
}
