/*
 * Shows a level-up banner over the UI, together with a particle effect. SetEffectParentLayer
 * supplies the layer that both are parented under, and it builds the banner as a hidden Image.
 * PlayLevelUpEffect shows the banner at zero alpha, creates effect 7000 and registers a hit
 * callback before loading the effect's resources. When loading finishes, the effect is placed in
 * the layer and played. The hit callback then runs a DOTween sequence that fades the banner in,
 * slides it up, fades it out, and finally rewinds the move and hides the banner.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Engine
{
    //管理UI特效
    public class UGUIEffectManager
    {
        //升级特效
        private IzCommonEffect m_levelUpEffect = null;
        private GameObject m_levelUpImage = null;
        private GameObject m_uiEffectLayer = null;
        Image m_levelUpImageCP = null;
        RectTransform m_levelUpRectTrans = null;

        /// <summary>
        /// Lazily created on first access; Instance and GetInstance return the same object.
        /// </summary>
        private static UGUIEffectManager instance = null;
        public static UGUIEffectManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UGUIEffectManager();
                }
                return instance;
            }
        }

        public static UGUIEffectManager GetInstance()
        {
            return Instance;
        }

        public UGUIEffectManager()
        {
        }

        public void PlayLevelUpEffect()
        {
            // The banner exists only after SetEffectParentLayer. Here it is activated but faded to
            // alpha 0 almost at once, so it stays invisible until the hit callback fades it in.
            if (m_levelUpImageCP != null)
            {
                m_levelUpImage.SetActiveExt(true);
                m_levelUpImageCP.CrossFadeAlpha(0.0f, 0.001f, false);
            }
                      
            // Runs once the effect's resources have loaded; bSucceed and kArg are not read.
            IzCommonEffect.ON_LOAD_RES_FINISH onResFinish = delegate(IzCommonEffect kEff, bool bSucceed, object kArg)
            {
                kEff.m_kGO.layer = LayerName.iUILayer;
                // Passing false means the effect does not keep its world position, so the local
                // scale and position set next are relative to the effect layer.
                kEff.m_kGO.SetParentExt(m_uiEffectLayer.transform, false);

                //恢复初始设置
                kEff.m_kTRS.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // y=100 matches the banner's anchoredPosition, so the effect sits on the banner.
                kEff.m_kTRS.localPosition = new Vector3(0, 100, 0);
                UGUIDepth kDep = null;
                // A UGUIDepth is added only when the object has none, so repeated plays do not
                // stack components.
                if (kEff.m_kGO.GetComponent<UGUIDepth>() == null)
                {
                    kDep = kEff.m_kGO.AddComponent<UGUIDepth>();
                }
                else
                {
                    kDep = kEff.m_kGO.GetComponent<UGUIDepth>();
                }
                kDep.isUI = false;
                kDep.order = 1;

                kEff.SetNotCacheEffectEndTime(0.5f);
                kEff.SetNotCacheEffectHitTime(0.2f);
                kEff.Play(null, EFFECT_PLAY_MODE.FOREVER);
                
                kEff.m_kGO.SetActiveExt(true);
            };
            IzCommonEffect kBoldEffect = IzCommonEffectManager.ms_kSig.CreateEffect(7000);
            // The hit callback is registered before loading starts, so it is already in place when
            // Play runs in onResFinish.
            kBoldEffect.SetHitCallback(OnLevelUpHitCallBack, null);
            kBoldEffect.LoadResByType(onResFinish, null); 
        }

        /// <summary>
        /// Each call builds a new GameObject named levelUpLayer that shows the LevelUp sprite at
        /// native size, 100 units up, and then hides it. Calling this again makes another banner,
        /// and the fields then point at the newest one.
        /// </summary>
        public void SetEffectParentLayer(GameObject obj)
        {
            m_uiEffectLayer = obj;
            m_levelUpImage = new GameObject();
            m_levelUpImage.name = "levelUpLayer";
            m_levelUpImage.SetParentExt(m_uiEffectLayer.transform, false);
            m_levelUpImageCP = m_levelUpImage.gameObject.AddComponent<UnityEngine.UI.Image>();
            m_levelUpRectTrans = m_levelUpImage.transform as RectTransform;
            m_levelUpRectTrans.anchoredPosition = new Vector3(0, 100, 0);
            SpriteManager.GetInstance().SetImage(m_levelUpImageCP, "LevelUp", false);
            m_levelUpImageCP.SetNativeSize();
            m_levelUpImage.ResetLocalScale();
            m_levelUpImage.SetActiveExt(false);
        }

        private void OnLevelUpHitCallBack(IzCommonEffect kEff, string strAniName, object kArg)
        {
            // Timeline: t=0 fade to alpha 1 over 0.5s; wait until t=1.0; move to local y 220 by
            // t=1.5; start a 0.5s fade to 0; wait until t=2.0; rewind and hide. CrossFadeAlpha
            // runs on its own, outside the sequence's timing.
            TweenCallback playLevelUpClose = () =>
            {
               m_levelUpImageCP.CrossFadeAlpha(1.0f, 0.5f, false);
            };
            Sequence equipUpgradeSequence = DOTween.Sequence();
            equipUpgradeSequence.AppendCallback(playLevelUpClose);
            equipUpgradeSequence.AppendInterval(1.0f);
            equipUpgradeSequence.Append(m_levelUpRectTrans.DOLocalMoveY(220f, 0.5f));
            TweenCallback playLevelUpOpen = () =>
            {
                m_levelUpImageCP.CrossFadeAlpha(0.0f, 0.5f, false);
            };
            equipUpgradeSequence.AppendCallback(playLevelUpOpen);
            equipUpgradeSequence.AppendInterval(0.5f);
            TweenCallback playLevelUpRewind = () =>
            {
                // Rewinding the tweens on the RectTransform puts it back at its start position, so
                // the next play begins from y=100 again.
                m_levelUpRectTrans.DORewind();
                m_levelUpImage.SetActiveExt(false);
            };
            equipUpgradeSequence.AppendCallback(playLevelUpRewind);
            equipUpgradeSequence.Play();
        }
    }
}
