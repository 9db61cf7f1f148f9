/*
 * Shows a timed story text tip and shrinks it away once its configured delay has passed. Init must
 * run first to locate CopyStoryTemplate under UIQuickTipsLayer. Show looks up a StoryVo, sets the
 * text and registers with TickManager. OnTick applies visibility changes and, after m_DisTime
 * seconds, tweens the scale to zero and calls Hide. Hide resets every flag, unregisters the tick
 * and restores full scale so the next Show starts clean.
 */
using Engine;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CopyStoryManager : ITick
{
    /// <summary>
    /// Lazily created through Instance.
    /// </summary>
    private static CopyStoryManager instrance = null;
    private GameObject m_StoryGameObj = null;
    private RectTransform m_Trans;
    private Text m_ContentText = null;
    private float m_CurTotal = 0f;
    private StoryVo m_Vo;
    /// <summary>
    /// Mirrors the last visibility applied, so SetActiveExt runs only when isActive changes.
    /// </summary>
    private bool isPreActive = false;
    private bool isActive = false;
    /// <summary>
    /// Set by the first distance-based Show; later distance updates then only refresh the text,
    /// without resetting m_DisTime or re-adding the tick.
    /// </summary>
    private bool isStartCaluDis = false;
    private float m_DisTime = 0f;
    /// <summary>
    /// Ensures the shrink tween starts once, even though OnTick keeps running until the tween
    /// completes.
    /// </summary>
    private bool isHiding = false;
    public void Init(GameObject pGameObj)
    {
        m_StoryGameObj = pGameObj.transform.FindChild("UIQuickTipsLayer/CopyStoryTemplate").gameObject;
        m_ContentText = m_StoryGameObj.transform.FindChild("Text").gameObject.GetComponent<Text>();
        m_Trans = m_StoryGameObj.transform as RectTransform;
        m_StoryGameObj.SetActiveExt(false);
    }

    public void OnTick(float dt)
    {
        // Visibility is applied on the next tick rather than inside Show.
        if (isActive != isPreActive)
        {
            m_StoryGameObj.SetActiveExt(isActive);
            isPreActive = isActive;
        }
        if (isActive)
        {
            m_CurTotal = m_CurTotal + dt;
            // With a delay of 3, the shrink starts on the first tick at which the summed dt
            // reaches 3.
            if (m_CurTotal >= m_DisTime && !isHiding)
            {
                isHiding = true;
                Tweener quickTipsTweener = m_Trans.DOScale(Vector3.zero, 0.15f);
                // Runs the tween on unscaled time, so it completes even when Time.timeScale is 0.
                quickTipsTweener.SetUpdate(true);
                quickTipsTweener.SetEase(Ease.Linear);
                quickTipsTweener.OnComplete(() =>
                {
                    Hide();
                });
            }
        }
    }

    public void Show(int id, float dist = -1)
    {
        m_Vo = DataEntry.storyModel.GetStoryVo(id);
        isActive = true;
        if (m_Vo != null && m_ContentText != null)
        {
            // A dist of -1 means plain text; for example Show(5) shows the content as is, while
            // Show(5, 12.6f) formats the content with 13 as argument {0}.
            if (dist == -1)
            {
                m_ContentText.text = m_Vo.content;
                m_DisTime = m_Vo.delay;
                TickManager.Instance.AddTick(this);
            }
            else
            {
                string str = string.Format(m_Vo.content, Mathf.RoundToInt(dist));
                this.m_ContentText.text = str;
                if (!isStartCaluDis)
                {
                    m_DisTime = m_Vo.delay;
                    isStartCaluDis = true;
                    TickManager.Instance.AddTick(this);
                }
            }
       }
    }

    public void Hide()
    {
        // Hiding is the full reset done by Destruct.
        Destruct();
    }

    public static CopyStoryManager Instance
    {
        get
        {
            if (instrance == null)
            {
                instrance = new CopyStoryManager();
            }
            return instrance;
        }
    }

    public void Destruct()
    {
        isPreActive = false;
        isActive = false;
        isStartCaluDis = false;
        isHiding = false;
        TickManager.Instance.RemoveTick(this);
        if (m_StoryGameObj != null)
        {
            m_StoryGameObj.SetActiveExt(false);
            // A zero-duration DOScale puts the scale back to one, undoing the shrink tween.
            m_Trans.DOScale(Vector3.one, 0.0f);
        }
        m_CurTotal = 0f;
    }
}
