/*
 * Drives timed scene effects for battle skills: colour blinks and flashes on up to ten tagged
 * scene materials, and a radial-blur post effect on the main camera. SetUp loads the shaders and
 * hooks Update onto the main camera updater. Refresh collects the materials of the nodes named
 * SceneBlinkingNode0 to 9 in the current scene. Each effect method builds a closure over its own
 * timer and stores it in a public delegate field. Update invokes every non-null field once per
 * tick. A closure clears its field when its time runs out, and the blink and flash closures first
 * swap the materials back to their normal shaders.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CameraManager
{
    // Some skill-effects can make the sense blinking.
    public class SceneEffectMgr
    {
        public enum SCENE_EFFECT_TYPE
        {
            BLINK_IN = 0,
            BLINK_OUT,
            BLINK_INOUT,
            FLASH,
            MOTION_BLUR
        }

        private Shader m_shaderSceneBlinking = null;
        private Shader m_shaderSceneBlinkingWithShadow = null;
        private Shader m_shaderMobileDiffuse = null;
        private Shader m_shaderMobileDiffuseWithShadow = null;

        private Shader m_shaderT4M4TBlinking = null;
        private Shader m_shaderT4M4TBlinkingWithShadow = null;
        private Shader m_shaderT4M4T = null;
        private Shader m_shaderT4M4TWithShadow = null;


        private Shader m_shaderRadialBlur = null;
        private PostEffect.RadialBlur m_postRadialBlur = null;
        /// <summary>
        /// Holds shared materials, so shader and tint changes show on every renderer that uses
        /// them. The list is null until SetUp runs.
        /// </summary>
        private List<Material> m_listTargetNodesMat = null;

        public delegate void BLINK_COMPLETE_CALLBACK ();

        public delegate void BLINK_UPDATER (float dt);

        // return a lerp value between [0 to 1] predefinition
        public BLINK_UPDATER blinkIn;
        public BLINK_UPDATER blinkOut;
        public BLINK_UPDATER blinkInOut;
        public BLINK_UPDATER flash;
        public BLINK_UPDATER radialBlur;

        public SceneEffectMgr ()
        {
        }

        public void SetUp ()
        {
            m_listTargetNodesMat = new List<Material> (10);

            // I wanna find SceneBlinking into inside of Resources folder,
            // but that's no way.... so I put it just into outside of 'Resources' folder.
            m_shaderSceneBlinking = Shaders.Find ("BattleEffect/SceneBlinking");
            m_shaderSceneBlinkingWithShadow = Shaders.Find ("BattleEffect/SceneBlinkingWithShadow");

            m_shaderMobileDiffuse = Shaders.Find ("Mobile/Diffuse");
            m_shaderMobileDiffuseWithShadow = Shaders.Find ("Nature/DiffuseWithShadow");

            m_shaderT4M4TBlinking = Shaders.Find ("BattleEffect/T4M4TSceneBlinking");
            m_shaderT4M4TBlinkingWithShadow = Shaders.Find ("BattleEffect/T4M4TSceneBlinkingWithShadow");
            m_shaderT4M4T = Shaders.Find ("T4MShaders/ShaderModel2/Diffuse/T4M 4 Textures");
            m_shaderT4M4TWithShadow = Shaders.Find ("Nature/T4M4TexturesDiffuseWithShadow");

            // From here on, Update runs on each tick of the main camera updater; nothing in this
            // class removes the handler.
            Singleton<CameraMgr>.Instance.MainCamUpdater.onUpdate += Update;

            // find post-effect shader!
            m_shaderRadialBlur = Shaders.Find ("PostEffect/RadialBlur");

            Material radialBlurMat = new Material (m_shaderRadialBlur);
            
            m_postRadialBlur = Singleton<CameraMgr>.Instance.MainCamera.gameObject.AddComponent<PostEffect.RadialBlur> ();
            m_postRadialBlur.PostMat = radialBlurMat;
            m_postRadialBlur.enabled = false;
        }

        // Must be callsed when scene is just loaded
        public void Refresh ()
        {
            // scan scene materials for blinking
            m_listTargetNodesMat.Clear ();

            PropsProxy proxy = SceneController.Instance.CurScenePropsProxy;

            if (proxy == null)
                return;

            // Nodes are looked up by name and missing ones are skipped, so the list holds between
            // zero and ten materials.
            for (int i = 0; i < 10; i++) {
                string strNodeName = "SceneBlinkingNode" + i;
                GameObject obj = proxy.GetGameObject (strNodeName);
                if (obj != null) {
                    m_listTargetNodesMat.Add (obj.renderer.sharedMaterial);
                }
            }
        }

        public void PrepareForBlinking ()
        {
            // Returns early when SetUp has not run. Otherwise the four blink fields are emptied
            // first, so starting a new blink drops any blink in progress without running its
            // callback.
            if (m_listTargetNodesMat == null)
                return;

            // set temporal blinking shader!	
            blinkIn = null;
            blinkOut = null;
            blinkInOut = null;
            flash = null;

            // Each material gets the blinking shader that matches its setup: terrain-based or
            // plain, and with or without shadow receiving depending on whether the shadow camera
            // is on.
            if (Singleton<CameraMgr>.Instance.ShadowMgr.CamOn) {
                for (int i = 0; i < m_listTargetNodesMat.Count; i++) {
                    Material mat = m_listTargetNodesMat [i];

                    if (Utils.MatIsTransformFromTerrain (mat))
                        mat.shader = m_shaderT4M4TBlinkingWithShadow;
                    else
                        mat.shader = m_shaderSceneBlinkingWithShadow;
                }
            } else {
                for (int i = 0; i < m_listTargetNodesMat.Count; i++) {
                    Material mat = m_listTargetNodesMat [i];	

                    if (Utils.MatIsTransformFromTerrain (mat))
                        mat.shader = m_shaderT4M4TBlinking;
                    else
                        mat.shader = m_shaderSceneBlinking;
                }
            }
        }

        /// <summary>
        /// The fields are checked one by one, so several effects can run in the same tick. A
        /// closure that sets its field to null stops from the next tick on.
        /// </summary>
        public void Update (float dt)
        {
            if (blinkIn != null)
                blinkIn (dt);

            if (blinkOut != null)
                blinkOut(dt);

            if (blinkInOut != null)
                blinkInOut(dt);
            
            if (flash != null)
                flash(dt);
            
            if (radialBlur != null)
                radialBlur (dt);
        }

        public void ClearOnBlinkComplete ()
        {
            if (m_listTargetNodesMat == null)
                return;

            // don't forget undo blinking shader!
            if (Singleton<CameraMgr>.Instance.ShadowMgr.CamOn) {
                for (int i = 0; i < m_listTargetNodesMat.Count; i++) {
                    Material mat = m_listTargetNodesMat [i];	

                    // check which shader is appropriate for scene node using terrain or not
                    if (Utils.MatIsTransformFromTerrain (mat))
                        mat.shader = m_shaderT4M4TWithShadow;
                    else
                        mat.shader = m_shaderMobileDiffuseWithShadow;
                }
            } else {
                for (int i = 0; i < m_listTargetNodesMat.Count; i++) {
                    Material mat = m_listTargetNodesMat [i];	

                    // check which shader is appropriate for scene node using terrain or not
                    if (Utils.MatIsTransformFromTerrain (mat))
                        mat.shader = m_shaderT4M4T;
                    else
                        mat.shader = m_shaderMobileDiffuse;
                }
            }
        }

        private void SetTint (Color color)
        {
            for (int i = 0; i < m_listTargetNodesMat.Count; i++) {
                m_listTargetNodesMat [i].SetColor ("_BlinkColor", color);
            }
        }

        /// <summary>
        /// Fades the tint from color scaled by A back to white over time seconds. The lerp weight
        /// revEplased / lastTime falls from 1 toward 0: with time 2 and dt 0.5, the weights are
        /// 0.75, 0.5 and 0.25, and the fourth tick ends the blink, restores the shaders and runs
        /// callback.
        /// </summary>
        public void BlinkIn (Color color, float time, float A, BLINK_COMPLETE_CALLBACK callback = null)
        {
            BLINK_UPDATER blinkIn = null;
            float lastTime = time;
            float revEplased = time;

            blinkIn = delegate(float dt) {
                revEplased -= dt;

                if (revEplased <= 0) {

                    ClearOnBlinkComplete ();

                    // this.blinkIn targets the field, not the local of the same name that holds
                    // this closure.
                    this.blinkIn = null;

                    if (callback != null) {
                        callback ();
                    }
                } else {
                    SetTint (Color.Lerp (Color.white, color * A, revEplased / lastTime));    
                }
            };

            PrepareForBlinking ();
            this.blinkIn = blinkIn;
        }

        /// <summary>
        /// Uses Lerp(color * A, white, weight) with the same falling weight, so the tint starts
        /// near white and moves toward color * A. The end tick then restores the normal shaders, so
        /// the final tint is not held.
        /// </summary>
        public void BlinkOut (Color color, float time, float A, BLINK_COMPLETE_CALLBACK callback = null)
        {
            BLINK_UPDATER blinkOut = null;
            float lastTime = time;
            float revEplased = time;
            blinkOut = delegate(float dt) {

                revEplased -= dt;
                if (revEplased <= 0) {

                    ClearOnBlinkComplete ();

                    this.blinkOut = null;
                    if (callback != null) {
                        callback ();
                    }
                } else {
                    SetTint (Color.Lerp (color * A, Color.white, revEplased / lastTime));    
                }
            };

            PrepareForBlinking ();
            this.blinkOut = blinkOut;
        }

        /// <summary>
        /// Chains the phases through callbacks. BlinkIn runs for inTime, its completion schedules
        /// BlinkOut after midTime on the main camera updater, and the caller's callback is passed
        /// on to BlinkOut so it fires only at the very end. During the midTime gap the normal
        /// shaders are back in place.
        /// </summary>
        public void BlinkInOut (Color color, float inTime, float midTime, float outTime, float A, BLINK_COMPLETE_CALLBACK callback = null)
        {
            BLINK_COMPLETE_CALLBACK blinkOutOverCallback = delegate() {

                Utils.DELAY_FUNC blinkOutFunc = delegate(object param) {

                    BlinkOut (color, outTime, A, callback);
                };

                Utils.DelayCall (midTime, blinkOutFunc, null, Singleton<CameraMgr>.Instance.MainCamUpdater);
            };

            BlinkIn (color, inTime, A, blinkOutOverCallback);
        }

        public void Flash (Color color, float time, float freq, float A, BLINK_COMPLETE_CALLBACK callback = null)
        {
            BLINK_UPDATER blinkInOut = null;
            float eplased = 0;
            float lastTime = 0;
            float omega = 0;

            // The run time is rounded up to whole periods, so the flash ends at the end of a full
            // cycle. With freq 4 and time 0.9, the period is 0.25, CeilToInt(3.6) is 4 and
            // lastTime is 1.0.
            lastTime = 1 / freq;
            lastTime = lastTime * Mathf.CeilToInt (time / lastTime);
            // Angular frequency from the period 1 / freq; for freq 4 it is 8 pi.
            omega = 2 * Mathf.PI / (1 / freq); // w = 2 * pi * 1/T

            blinkInOut = delegate(float dt) {
                eplased += dt;

                if (eplased >= lastTime) {

                    ClearOnBlinkComplete ();

                    // The local is named blinkInOut, but it is stored in and cleared from the
                    // flash field.
                    flash = null;

                    if (callback != null) {
                        callback ();
                    }

                } else {
                    // -0.5 cos(omega t) + 0.5 goes from 0 at each period start to 1 at mid-period.
                    // The tint therefore moves from white to full color and back to white once per
                    // period.
                    SetTint (Color.Lerp (Color.white, color, -0.5f * Mathf.Cos (omega * eplased) + 0.5f));
                }
            };

            PrepareForBlinking ();
            flash = blinkInOut;
        }

        /// <summary>
        /// Starts the blur at strength A and lowers it each tick to A times (remaining / time)
        /// raised to pow. With time 1, A 0.8 and pow 2, the strength after 0.5 s is 0.8 * 0.25 =
        /// 0.2. When no time remains, the effect is removed and the field cleared.
        /// </summary>
        public void RadialBlur (float time, float A, float pow, Vector2 center)
        {
            BLINK_UPDATER blink = null;
            Vector4 centerUV = center;

            m_postRadialBlur.A = A;
            m_postRadialBlur.Center = centerUV;

            float revEplased = time;

            blink = delegate(float dt) {
                revEplased -= dt;
                if (revEplased <= 0) {
                    m_postRadialBlur.RemoveEffect ();
                    radialBlur = null;
                } else {
                    float ratioEplased = Mathf.Pow (revEplased / time, pow);
                    m_postRadialBlur.A = A * ratioEplased;
                }
            };

            m_postRadialBlur.ApplyEffect ();
            radialBlur = blink;
        }
    }
}
