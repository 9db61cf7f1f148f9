/*
 * Keeps one shared holder for three UI canvas cameras and returns one of them by type. The
 * constructor registers the first instance in a static field and throws on any second
 * construction, so callers go through Instance or GetInstance, which build the holder on first
 * use.
 */
using UnityEngine;

namespace CameraManager
{
    public class UGUICameraMgr
    {
        private static UGUICameraMgr m_kInstance;

        private Camera m_camChatRootCanvas;                                  // Text chat
        private Camera m_camRootCanvas;                                         // Root Canvas
        private Camera m_camHudCanvas;

        public PostEffect.BlackAndWhite UICameraBlackAndWhite;

        public UGUICameraMgr ()
        {
            if (m_kInstance == null) {
                m_kInstance = this;
            } else {
                throw new System.Exception ("UGUICameraMgr is a singleton!");
            }
        }

        public static UGUICameraMgr GetInstance ()
        {
            if (m_kInstance == null) {
                // The constructor stores itself in m_kInstance, so the new object does not need to
                // be kept here.
                new UGUICameraMgr ();
            }

            return m_kInstance;
        }

        public static UGUICameraMgr Instance {
            get {
                return GetInstance ();
            }
        }

        public Camera ChatRootCamera {
            get {
                return m_camChatRootCanvas;
            }
            set {
                m_camChatRootCanvas = value;
            }
        }

        public Camera RootCamera {
            get {
                return m_camRootCanvas;
            }
            set {
                m_camRootCanvas = value;
                // Assigning the root camera also makes sure the UI canvas camera object from
                // Engine.GameTools has a BlackAndWhite effect, adding one only when none is found.
                // The effect is then left disabled.
                if (!Engine.GameTools.UICanvasCamera.GetComponent<PostEffect.BlackAndWhite> ()) {
                    Engine.GameTools.UICanvasCamera.AddComponent<PostEffect.BlackAndWhite> ();
                }
                UICameraBlackAndWhite = Engine.GameTools.UICanvasCamera.GetComponent<PostEffect.BlackAndWhite> ();
                UICameraBlackAndWhite.enabled = false;
            }
        }

        public Camera HudCamera {
            get {
                return m_camHudCanvas;
            }
            set {
                m_camHudCanvas = value;
            }
        }

        /// <summary>
        /// Any type without its own case falls back to the root canvas camera, which is also what
        /// the default argument selects.
        /// </summary>
        public Camera GetCamera (UGUI_CAM_TYPE type = UGUI_CAM_TYPE.ROOT_CANVAS_CAM)
        {
            switch (type) {
            case UGUI_CAM_TYPE.CHAT_ROOT_CANVAS_CAM:
                return ChatRootCamera;
            case UGUI_CAM_TYPE.ROOT_CANVAS_CAM:
                return RootCamera;
            case UGUI_CAM_TYPE.HUD_CANVAS_CAM:
                return HudCamera;
            default:
                return RootCamera;
            }
        }
    }
}
