/*
 * Drives a battle QTE sequence: ShowQTE takes a list of gesture ids, looks each one up in the
 * gesture data, and gives each a pooled copy of the QTETemplate child. Each copy carries either a
 * click component (BattleQTEUIWithPoint) or a draw-line component (BattleQTEUIWithLine). Those
 * components run their own timing and input and, on success, call back here, where a shared
 * counter rises toward the list length. When a component closes, it hands its object back through
 * ReturnQTETemplateObj, which parks it off screen and queues it for reuse. Init must run before
 * ShowQTE, because it finds the template and creates the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Engine;
using UnityEngine.UI;
using Engine.Utility;

/// <summary>
/// 游戏战斗QTE输入UI
/// </summary>
public class BattleQTEUI : BattleBaseUI
{
    /// <summary>
    /// Source object for every cloned QTE; it is found by name under this UI's root and kept parked
    /// off screen.
    /// </summary>
    private GameObject m_QTETemplate;

    /// <summary>
    /// Idle QTE objects: PopQTETemplate takes from the front and ReturnQTETemplateObj adds to the
    /// back.
    /// </summary>
    private Queue<GameObject> m_QTETemplatePool;

    private BattleQTEUIWithLine m_BattleQTEUIWithLine;
    private BattleQTEUIWithPoint m_BattleQTEUIWithPoint;
    private RectTransform m_tempRectTrans;

    private GestureVo m_gestureVo;
    private List<int> m_gestureList;

    public override void Show(GameObject parentGameObj, string UIName)
    {
        base.Show(parentGameObj, UIName);

        SetActive();

        Init();


    }

    /// <summary>
    /// Counts successful gestures of the current list; every callback created in ShowQTE shares it,
    /// and ShowQTE resets it to 0.
    /// </summary>
    private int m_completeCount = 0;
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {

        m_QTETemplate = m_gameObj.transform.Find("QTETemplate").gameObject;
        RectTransform tempRect = m_QTETemplate.transform as RectTransform;
        // Moves the template to the same far-away spot used for pooled objects, so it stays out of
        // view.
        tempRect.anchoredPosition = new Vector2(10000f,10000f);

        m_gestureList = new List<int>();

        m_QTETemplatePool = new Queue<GameObject>();

        m_QTETemplatePool.Clear();
    }


    /// <summary>
    /// Starts every gesture in the list in the same call, each on its own object; click gestures
    /// also get the loop index i, which their callback reports back. Ids whose type is neither
    /// Click nor DrawLine get no object.
    /// </summary>
    public void ShowQTE(List<int> gestureList)
    {
        m_gestureList = gestureList;

        m_completeCount = 0;

        for (int i = 0; i < m_gestureList.Count; i++)
        {
            m_gestureVo = DataEntry.gestureModel.GetGestureVo(m_gestureList[i]);



            if (m_gestureVo.gestureType == (int)EnumGestureType.Click)
            {
                //点击

                GameObject obj = PopQTETemplate();

                // A pooled object may still carry the component of the other gesture type from an
                // earlier use, so that one is removed before the matching one is reused or added.
                if (obj.GetComponent<BattleQTEUIWithLine>() != null)
                {
                    obj.GetComponent<BattleQTEUIWithLine>().Destroy();
                }

                if (obj.GetComponent<BattleQTEUIWithPoint>() != null)
                {
                    m_BattleQTEUIWithPoint = obj.GetComponent<BattleQTEUIWithPoint>();

                    m_BattleQTEUIWithPoint.ShowQTE(m_gestureList[i], m_gestureVo.gestureType, i, (index) =>
                    {
                        Debug.Log("kObject=========="+ index);
                        m_completeCount++;

                        // Example: with three gesture ids, the third success makes m_completeCount
                        // 3, which equals the count and triggers the log. The lambda reads the
                        // m_gestureList field, so it compares against whatever list the latest
                        // ShowQTE call stored.
                        if (m_completeCount >= m_gestureList.Count)
                        {
                            Debug.Log("33完成点击");
                        }
                    });
                }
                else
                {
                    m_BattleQTEUIWithPoint = obj.AddComponent<BattleQTEUIWithPoint>();
                    m_BattleQTEUIWithPoint.ShowQTE(m_gestureList[i], m_gestureVo.gestureType, i, (index) =>
                    {
                        m_completeCount++;

                        if (m_completeCount >= m_gestureList.Count)
                        {
                            Debug.Log("44完成点击");
                        }
                    });
                }

            }
            else if (m_gestureVo.gestureType == (int)EnumGestureType.DrawLine)
            {
                //画线

                GameObject obj = PopQTETemplate();

                if (obj.GetComponent<BattleQTEUIWithPoint>() != null)
                {
                    obj.GetComponent<BattleQTEUIWithPoint>().Destroy();
                }

                if (obj.GetComponent<BattleQTEUIWithLine>() != null)
                {
                    m_BattleQTEUIWithLine = obj.GetComponent<BattleQTEUIWithLine>();
                    m_BattleQTEUIWithLine.ShowQTE(m_gestureList[i], m_gestureVo.gestureType, (object kObject) =>
                    {
                        m_completeCount++;

                        if (m_completeCount >= m_gestureList.Count)
                        {
                            Debug.Log("11完成点击");
                        }
                    });
                }
                else
                {
                    m_BattleQTEUIWithLine = obj.AddComponent<BattleQTEUIWithLine>();
                    m_BattleQTEUIWithLine.ShowQTE(m_gestureList[i], m_gestureVo.gestureType, (object kObject) =>
                    {
                        m_completeCount++;

                        if (m_completeCount >= m_gestureList.Count)
                        {
                            Debug.Log("22完成点击");
                        }
                    });
                }

            }
        }




    }

    private GameObject PopQTETemplate()
    {
        GameObject qteObj = null;

        // Reuses a queued object if there is one; otherwise it clones the template and parents the
        // clone under this UI's root. Either way m_tempRectTrans is left pointing at the returned
        // object.
        if (m_QTETemplatePool.Count > 0)
        {
            qteObj = m_QTETemplatePool.Dequeue();

            m_tempRectTrans = qteObj.transform as RectTransform;

            return qteObj;
        }
        else
        {
            qteObj = GameObjectExt.Instantiate(m_QTETemplate) as GameObject;

            qteObj.transform.SetParentExt(m_gameObj.transform);

            m_tempRectTrans = qteObj.transform as RectTransform;

            return qteObj;

        }
    }

    /// <summary>
    /// 回收技能物体
    /// </summary>
    public void ReturnQTETemplateObj(GameObject QTETemplate)
    {
        m_tempRectTrans = QTETemplate.transform as RectTransform;

        // Parks the object at 10000,10000 instead of deactivating it; the component's SetData
        // moves it back to the origin when its gesture begins.
        m_tempRectTrans.anchoredPosition = new Vector2(10000, 10000);

        m_QTETemplatePool.Enqueue(QTETemplate);
    }

    public void CompleteCallBack()
    {
        
    }

}
