/*
 * Maintains a custom shadow map. An orthographic camera renders models, NPCs and shadow projectors
 * with a depth shader into a render texture, and shader globals expose that texture, the caster's
 * matrices and the light direction to scene materials. SetUpCamera builds the camera once and
 * reallocates the texture. CamOn hooks RenderShadowMap onto the main camera's pre-render event,
 * and Quality picks the texture size and toggles the camera. ResetSceneMatShader swaps up to five
 * receiver nodes between shadow-receiving and plain shaders to follow the camera state.
 */
using UnityEngine;

namespace CameraManager
{
    public class ShadowCasterMgr
    {
        public enum SHADOW_TYPE
        {
            SOFT,
            HARD
        }
        ;

        public enum SHADOW_QUALITY
        {
            HIGH,
            MEDIUM,
            LOW,
            NONE
        }
        ;

        /// <summary>
        /// Shadow map sizes for the three quality levels. NONE has no size because it turns shadows
        /// off.
        /// </summary>
        private readonly int HIGH_QUALITY_TEX_WIDTH = 1024;
        private readonly int HIGH_QUALITY_TEX_HEIGHT = 1024;

        private readonly int MEDIUM_QUALITY_TEX_WIDTH = 512;
        private readonly int MEDIUM_QUALITY_TEX_HEIGHT = 512;

        private readonly int LOW_QUALITY_TEX_WIDTH = 256;
        private readonly int LOW_QUALITY_TEX_HEIGHT = 256;

        private GameObject m_objCamNode;
        private Transform m_transCam;
        private Camera m_camShadowCastCam = null;
        private RenderTexture m_texShadowMap;
        private ShadowCastCamera m_casterCtrl;

        private Shader m_shaderDepthRenderer;

        private bool m_bIsActive = false;
        private SHADOW_QUALITY m_shadowQuality;

        public ShadowCasterMgr ()
        {
        }

        /// <summary>
        /// Can be called again to resize. The camera node is built only on the first call, while
        /// the old texture is released and a new one bound on every call.
        /// </summary>
        public void SetUpCamera (int texWidth = 1024, int texHeight = 1024)
        {
            m_shaderDepthRenderer = Shaders.Find ("Custom/DepthRenderer");

            // check if current render texture is aloso existed, release it first.
            if (m_texShadowMap != null) {
                m_texShadowMap.Release ();
            }

            if (m_objCamNode == null) {
                m_objCamNode = new GameObject ();
                m_objCamNode.name = "ShadowCastCam";
                m_camShadowCastCam = m_objCamNode.AddComponent<Camera> ();
                m_transCam = m_objCamNode.GetComponent<Transform> ();

                // set render mask
                m_camShadowCastCam.clearFlags = CameraClearFlags.Color;
                m_camShadowCastCam.isOrthoGraphic = true;
                m_camShadowCastCam.backgroundColor = new Color (1, 1, 1, 1);
                m_camShadowCastCam.farClipPlane = 400;

                m_camShadowCastCam.enabled = false;

                m_casterCtrl = m_objCamNode.AddComponent<ShadowCastCamera> ();

                Object.DontDestroyOnLoad (m_objCamNode);
            }

            // create temporal renderTexture
            m_texShadowMap = new RenderTexture (texWidth, texHeight, 24, RenderTextureFormat.ARGB32);

            m_camShadowCastCam.targetTexture = m_texShadowMap;
            // Rendering with an empty culling mask draws only the clear colour, which fills the
            // new texture with white before any caster is drawn.
            m_camShadowCastCam.cullingMask = 0;
            m_camShadowCastCam.Render ();

            // set bias, nearClip, farClip, shadow map texture!
            SetShadowParams ();

            // The real caster layers are set only after the clearing render, so models, NPCs and
            // projectors are drawn only by later renders.
            m_camShadowCastCam.cullingMask = (1 << LayerName.iModelLayer | 1 << LayerName.iNPCLayer | 1 << LayerName.iShadowProjectorLayer);

            m_casterCtrl.Tex = m_texShadowMap;
        }

        public void SetShadowParams ()
        {
            if (m_camShadowCastCam == null)
                return;

            // Packed as (1, near, far, 1 / far). With the far plane of 400 set in SetUpCamera, the
            // last term is 0.0025.
            Vector4 shadowDepthParam = new Vector4 (1, m_camShadowCastCam.nearClipPlane, m_camShadowCastCam.farClipPlane,
                                       1 / m_camShadowCastCam.farClipPlane);
            
            // A fixed light direction stored on the caster component; RenderShadowMap reads it
            // back each frame.
            Vector3 lightDir = new Vector3 (-0.25f, -1.0f, -0.22f);
            m_camShadowCastCam.orthographicSize = 10;
            m_casterCtrl.GlobalLightDir = lightDir;

            Matrix4x4 mtxInverseView = Singleton<CameraMgr>.Instance.MainCamera.worldToCameraMatrix;
            mtxInverseView = mtxInverseView.inverse;
            // The Vector3 becomes a Vector4 with w 0, so translation drops out. The
            // inverse-transpose of the main camera's view matrix then carries the direction into
            // that camera's view space.
            lightDir = mtxInverseView.transpose * lightDir;

            Shader.SetGlobalTexture ("_CustomShadowMap0", m_texShadowMap);
            // Identity matrices are written here; RenderShadowMap replaces them with the caster
            // camera's matrices on each pre-render.
            Shader.SetGlobalMatrix ("_ShadowCasterVPMatrix", Matrix4x4.identity);
            Shader.SetGlobalMatrix ("_ShadowCasterVMatrix", Matrix4x4.identity);
            Shader.SetGlobalVector ("_CustomLightDir", lightDir.normalized);
            Shader.SetGlobalVector ("_ShadowCasterProjParams", shadowDepthParam);
        }

        public void Refresh ()
        {
            // Flips the camera state, which hooks or unhooks RenderShadowMap, and then updates the
            // receiver shaders to match the new state.
            CamOn = !CamOn;
            ResetSceneMatShader ();
        }

        public void RenderShadowMap ()
        {
            // The caster camera's combined world-to-clip transform, with projection applied after
            // view.
            Matrix4x4 shadowVP = Cam.projectionMatrix * Cam.worldToCameraMatrix;

            Vector3 lightDir;
            Matrix4x4 mtxInverseView = Singleton<CameraMgr>.Instance.MainCamera.worldToCameraMatrix;
            mtxInverseView = mtxInverseView.inverse;
            lightDir = mtxInverseView.transpose * m_casterCtrl.GlobalLightDir;

            Shader.SetGlobalMatrix ("_ShadowCasterVPMatrix", shadowVP);
            Shader.SetGlobalMatrix ("_ShadowCasterVMatrix", Cam.worldToCameraMatrix);
            Shader.SetGlobalFloat ("_ShadowFactor", m_casterCtrl.ShadowFactor);
            Shader.SetGlobalVector ("_CustomLightDir", lightDir.normalized);

            // Replacement rendering keyed on the RenderType tag: an object is drawn only when the
            // depth shader has a subshader whose RenderType value matches the object's shader.
            Cam.RenderWithShader (m_shaderDepthRenderer, "RenderType");
        }

        public void ResetSceneMatShader ()
        {
            // Only scenes of the online type have their receiver nodes changed; other scenes keep
            // their shaders.
            if (SceneController.Instance.CurrentScene.SceneType != (int)SceneType.Type.SCENE_TYPE_ONLINE)
                return;

            PropsProxy proxy = SceneController.Instance.CurScenePropsProxy;

            if (proxy == null)
                return;

            // Looks up the nodes ShadowReciver0 to 4. When the caster camera is on, each gets the
            // WithShadow shader; otherwise it gets the plain one, with terrain-based and plain
            // variants in both cases.
            for (int i = 0; i < 5; i++) {
                string strShadowProjectionNodeName = "ShadowReciver" + i;
                GameObject obj = proxy.GetGameObject (strShadowProjectionNodeName);
                if (obj != null) {
                    // change shadow receiver material shader
                    if (m_bIsActive) {
                        // need to change shader of 'scene node' which is able to be shadow projected!								
                        if (Utils.ObjectIsTransformFromTerrain (obj)) {
                            obj.renderer.sharedMaterial.shader = Shaders.Find ("Nature/T4M4TexturesDiffuseWithShadow");
                        } else {
                            obj.renderer.sharedMaterial.shader = Shaders.Find ("Nature/DiffuseWithShadow");
                        }
                    } else {
                        if (Utils.ObjectIsTransformFromTerrain (obj)) {
                            obj.renderer.sharedMaterial.shader = Shaders.Find ("T4MShaders/ShaderModel2/Diffuse/T4M 4 Textures");
                        } else {
                            obj.renderer.sharedMaterial.shader = Shaders.Find ("Mobile/Diffuse");
                        }
                    }
                }
            }
        }

        public bool CamOn {

            set {
                // The equality check keeps the pre-render hook from being added twice, or removed
                // when it is absent.
                if (m_bIsActive == value)
                    return;
                
                m_bIsActive = value;

                if (value) {
                    Singleton<CameraMgr>.Instance.CameraCtrl.onPreRender += RenderShadowMap;
                } else {
                    Singleton<CameraMgr>.Instance.CameraCtrl.onPreRender -= RenderShadowMap;
                    // Turning off renders once with an empty mask so the shadow map is cleared to
                    // white, then restores the mask for the next enable.
                    int mask = Cam.cullingMask;
                    Cam.cullingMask = 0;
                    Cam.Render ();
                    Cam.cullingMask = mask;
                }
            }

            get {
                return m_bIsActive;
            }
        }

        public Camera Cam {

            get {
                return m_camShadowCastCam;
            }
        }

        public RenderTexture ShadowMap {

            get {
                return m_texShadowMap;
            }
        }

        public SHADOW_QUALITY Quality {

            set {
                // This runs before the equality check, so any assignment while the stored quality
                // is not NONE turns the camera back on, even when the value is unchanged. The
                // stored value starts as HIGH, the first enum member.
                if (m_shadowQuality != SHADOW_QUALITY.NONE && CamOn == false) {
                    CamOn = true;
                    ResetSceneMatShader ();
                }

                if (m_shadowQuality == value)
                    return;

                m_shadowQuality = value;

                int width, height;
                // HIGH, MEDIUM and LOW each enable the camera and update the receivers before
                // resizing; LOW, for example, ends in SetUpCamera(256, 256).
                switch (m_shadowQuality) {
                case SHADOW_QUALITY.HIGH: {
                        if (CamOn == false)
                            CamOn = true;
                        ResetSceneMatShader ();

                        width = HIGH_QUALITY_TEX_WIDTH;
                        height = HIGH_QUALITY_TEX_HEIGHT;
                    }
                    break;
                case SHADOW_QUALITY.MEDIUM: {
                        if (CamOn == false)
                            CamOn = true;
                        ResetSceneMatShader ();

                        width = MEDIUM_QUALITY_TEX_WIDTH;
                        height = MEDIUM_QUALITY_TEX_HEIGHT;
                    }
                    break;

                case SHADOW_QUALITY.LOW: {
                        if (CamOn == false)
                            CamOn = true;				
                        ResetSceneMatShader ();

                        width = LOW_QUALITY_TEX_WIDTH;
                        height = LOW_QUALITY_TEX_HEIGHT;
                    }
                    break;

                case SHADOW_QUALITY.NONE: {

                        // NONE returns before SetUpCamera, so the existing texture is kept.
                        CamOn = false;						
                        ResetSceneMatShader ();
                        return;

                    }

                default: {
                        if (CamOn == false)
                            CamOn = true;
                        ResetSceneMatShader ();

                        width = HIGH_QUALITY_TEX_WIDTH;
                        height = HIGH_QUALITY_TEX_HEIGHT;
                    }
                    break;
                }

                SetUpCamera (width, height);
            }
        }
    }
}
