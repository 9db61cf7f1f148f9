/*
 * Animates a speaking indicator whose root scales in and out and holds a volume slider. ShowTip
 * clears IsCancel, stops running tweens and grows the root from zero scale. HideTip shrinks the
 * root and deactivates it when the tween completes. SwapToCancel shrinks the root, then sets
 * IsCancel, hides the speaking panel and grows the root back. Every tween uses SetUpdate(true), so
 * it runs on unscaled time and is unaffected by Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace CommonUI
{
	public class SpeakingTip
	{
		GameObject m_Root;
		RectTransform m_RootTrans;

		Slider m_VolumeSlider;

		/// <summary>
		/// Length of each scale tween; SwapToCancel chains two of them, 0.3 seconds in total.
		/// </summary>
		float m_fTweeningTime = 0.15f;

		GameObject m_SpeakingTip;
		GameObject m_CancelTip;

		RectTransform m_SpeakingTipTrans;
		RectTransform m_CancelTipTrans;

		public bool IsCancel = false;

		/// <summary>
		/// Write-only; the slider's own min and max set the range that value falls within.
		/// </summary>
		public float Volume
		{
			set{
				m_VolumeSlider.value = value;
			}
		}

		public SpeakingTip(GameObject root)
		{
			m_Root = root;
			m_RootTrans = m_Root.GetComponent<RectTransform>();
			SpriteManager.Instance.SetImage(m_RootTrans.GetComponent<Image>(),"yuyinBG", false);
			m_SpeakingTipTrans = m_RootTrans.FindChild("Speaking") as RectTransform;
			m_SpeakingTip = m_SpeakingTipTrans.gameObject;
			m_VolumeSlider = m_SpeakingTipTrans.FindChild("Volume").GetComponent<Slider>();
			SpriteManager.Instance.SetImage(m_SpeakingTipTrans.FindChild("Volume").GetComponent<Image>(),"yinliang2", false);
			SpriteManager.Instance.SetImage(m_SpeakingTipTrans.FindChild("Volume/Fill Area/Fill").GetComponent<Image>(),"yinliang1", false);
			UtilsExtends.SetActiveExt(m_Root,false);
		}

		public void ShowTip()
		{
			IsCancel = false;
			// Killing pending HideTip or SwapToCancel tweens keeps their OnComplete from
			// deactivating the root or setting IsCancel after this show.
			m_RootTrans.DOKill();
			m_RootTrans.localScale = Vector3.zero;
            UtilsExtends.SetActiveExt(m_Root, true);
            UtilsExtends.SetActiveExt(m_SpeakingTip, true);

            DG.Tweening.Tween tween = m_RootTrans.DOScale(Vector3.one, m_fTweeningTime).SetUpdate(true).SetEase(Ease.Linear);
		}

		public void HideTip()
		{
			DG.Tweening.Tween tween = m_RootTrans.DOScale(Vector3.zero, m_fTweeningTime).SetUpdate(true).SetEase(Ease.Linear);
			// The root stays active while it shrinks and is deactivated only once the tween
			// finishes.
			TweenCallback tweenFun = delegate() {
				UtilsExtends.SetActiveExt(m_Root,false);
			};
			tween.OnComplete(tweenFun);
		}

		public void SwapToCancel()
		{
			DG.Tweening.Tween tween = m_RootTrans.DOScale(Vector3.zero, m_fTweeningTime).SetUpdate(true).SetEase(Ease.Linear);
			TweenCallback tweenFun = delegate() {
				// IsCancel turns true only after the shrink finishes, so code that checks it right
				// after SwapToCancel still sees false for 0.15 seconds.
				IsCancel = true;
                UtilsExtends.SetActiveExt(m_SpeakingTip, false);
				DG.Tweening.Tween tween2 = m_RootTrans.DOScale(Vector3.one, m_fTweeningTime).SetUpdate(true).SetEase(Ease.Linear);
			};
			tween.OnComplete(tweenFun);
		}
	}
}
