/*
 * Scrolls queued text messages one at a time from right to left across a banner at a fixed speed,
 * and hides the banner when nothing is left. InitBulletingBoard finds the text and background,
 * records the text's starting x and the banner width, and subscribes ShowMessage to the global
 * timer. EnqueueMessage only adds to the queue; ShowMessage runs every tick and starts the next
 * scroll once the previous tween has completed.
 */
using System;
using Engine;
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public static class BulletinBoard
{
    /// <summary>
    /// Speed in local units per second; because the speed is fixed, longer messages take longer to
    /// cross.
    /// </summary>
    private static readonly float m_fScrollingSpeed = 80;
    private static GameObject m_kBoardContainer;
    private static GameObject m_kTargetBoard;
    private static RectTransform m_kTargetRectTrans;
    private static RectTransform m_kBgTrans;
    private static Text m_txtMessage;
    private static RectTransform m_kMessageTrans;
    private static Queue<string> m_kMessageQueue = new Queue<string>();
    private static bool m_bMessageShowing = false;
    private static float m_fMsgShowNextDelay = 0.01f;
    private static float m_fRedyForNextMsgTime = 0;
    private static Updater m_kUpdater;

    private static float m_fScrollingTime;
    private static float m_fStartX;
    private static float m_fEndX;
    private static float m_fOriginalX;
    private static float m_fBulletinWidth;

    public static void InitBulletingBoard(GameObject target)
    {
        m_kBoardContainer = target;
        m_kUpdater = m_kBoardContainer.AddComponent<Updater>();
        m_kBgTrans = target.GetComponent<RectTransform>().FindChild("BackGround") as RectTransform;
        m_kTargetBoard = m_kBgTrans.FindChild("Message").gameObject;
        m_kTargetRectTrans = m_kTargetBoard.GetComponent<RectTransform>();
        m_txtMessage = m_kTargetBoard.GetComponent<Text>();
        m_kMessageTrans = m_kTargetBoard.GetComponent<RectTransform>();
        
        //初始化滚动信息需要要的一些参数
        m_fOriginalX = m_kMessageTrans.localPosition.x;
        m_fBulletinWidth = m_kBgTrans.rect.width;
        
        GlobalTimer kGlobalTimer = SingletonMonoBehaviour<GlobalTimer>.GetInstance();
        kGlobalTimer.update += ShowMessage;
        m_kBoardContainer.SetActiveExt(false);
    }

    /// <summary>
    /// Messages arriving while 50 are already waiting are dropped, not queued.
    /// </summary>
    public static void EnqueueMessage(string message)
    {
        if(m_kMessageQueue.Count < 50)
            m_kMessageQueue.Enqueue(message);
    }

    public static void ShowMessage(float dt)
    {
        // Keeps counting during a scroll and is reset when each message starts, so the next
        // message waits for the tween to finish and for more than 0.01 s since the last start.
        m_fRedyForNextMsgTime += dt;
        if (!m_bMessageShowing && m_kMessageQueue.Count > 0 && m_fRedyForNextMsgTime > m_fMsgShowNextDelay)
        {
            string message = m_kMessageQueue.Dequeue();
            
            m_txtMessage.text = message;
            float fMessageWidth = m_txtMessage.preferredWidth;
            
            //根据信息的长短来调节滚动时间，使滚动效果连贯
            m_fStartX = m_fOriginalX + (m_fBulletinWidth + fMessageWidth) / 2;
            m_fEndX = m_fOriginalX - (m_fBulletinWidth + fMessageWidth) / 2;
            // The message starts just past the right edge and ends just past the left; with a
            // 600-wide banner and a 200-wide message both points sit 400 from the original x, so
            // the 800-unit trip takes 10 s at 80 per second.
            m_fScrollingTime = Mathf.Abs(m_fStartX - m_fEndX) / m_fScrollingSpeed;
            Vector3 kTempPos = m_kMessageTrans.localPosition;
            m_kMessageTrans.localPosition = new Vector3(m_fStartX, kTempPos.y, kTempPos.z);
            m_kBoardContainer.SetActiveExt(true);
            Tween kTween = m_kMessageTrans.DOLocalMoveX(m_fEndX, m_fScrollingTime);
            // Runs on unscaled time, so pausing game time does not stop the scroll.
            kTween.SetUpdate(true);
            kTween.SetEase(Ease.Linear);
            kTween.OnComplete(() =>
            {
                m_bMessageShowing = false;
            });
            m_bMessageShowing = true;
            m_fRedyForNextMsgTime = 0;
        }
        else if (!m_bMessageShowing && m_kMessageQueue.Count <= 0)
        {
            // Hides the banner only when nothing is scrolling and the queue is empty; while a
            // message scrolls, the banner stays up.
            m_kBoardContainer.SetActiveExt(false);
        }
    }
}
