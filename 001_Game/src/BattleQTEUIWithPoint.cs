/*
 * Runs one click QTE on a pooled template object, on the same timeline as the draw-line version.
 * ShowQTE stores the gesture, index and callback and restarts the timer; Update calls SetData once
 * at beginTime and CloseQTE once at endTime. After SetData, each press of the primary mouse button
 * is converted to design-resolution coordinates and tested against circle 1. A hit reports the
 * stored index through the callback and closes the QTE. CloseQTE stops the QTEUI_1056 display and
 * returns the object to BattleQTEUI's pool.
 */
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine;
using Engine;
using UnityEngine.UI;

public class BattleQTEUIWithPoint : MonoBehaviour
{
    public delegate void COMPLETE_CALLBACK(int param = -1);

    private GameObject m_MaskFingerObject;


    private Dictionary<int, Vector2> m_QTEPosDic;
    private Dictionary<int, float> m_QTERadiusDic;

    private Dictionary<int, RectTransform> m_TransDic;

    private RectTransform m_TargetTrans;
    private Image m_TargetImage;

    private float m_timeLine;

    private bool m_isBegan = true;
    private bool m_isEnd = true;

    private bool m_isHaveData = false;

    /// <summary>
    /// Position of this gesture in the list given to BattleQTEUI.ShowQTE; it is passed back
    /// unchanged through the callback.
    /// </summary>
    private int m_targetClickIndex = 1;

    private GestureVo m_GestureVo;

    private RectTransform m_tempTrans;

    private QTEUI_1056 m_qteUi_1056;
    /// <summary>
    /// A value of -1 means idle; Update works only while it equals Click.
    /// </summary>
    private int m_gestureType = -1;
    private GameObject m_targetObj;
    private int m_tempGestureId;
    private COMPLETE_CALLBACK m_CompleteCallBack;

    private void Awake()
    {
        m_QTEPosDic = new Dictionary<int, Vector2>();
        m_QTERadiusDic = new Dictionary<int, float>();
        
        m_TransDic = new Dictionary<int, RectTransform>();

        m_MaskFingerObject = gameObject;

        m_tempTrans = m_MaskFingerObject.transform as RectTransform;

        //根据情况生成点的数量
        RectTransform tempRect = null;
        for (int i = 1; i <= 5; i++ )
        {
            tempRect = m_MaskFingerObject.transform.Find(i+"") as RectTransform;

            m_TransDic.Add(i, tempRect);
        }

        m_targetObj = m_MaskFingerObject.transform.Find("targetPic").gameObject;
        m_TargetTrans = m_targetObj.transform as RectTransform;
    }

    private void Update()
    {
        m_timeLine += Time.deltaTime;


        if (m_gestureType == (int)EnumGestureType.Click)
        {
            if (m_timeLine >= m_GestureVo.beginTime && m_isBegan == false)
            {
                m_isBegan = true;

                SetData();

            }

            // The end check is an if/else, so clicks are read on every frame in which the end step
            // does not run.
            if (m_timeLine >= m_GestureVo.endTime && m_isEnd == false)
            {
                m_isEnd = true;

                CloseQTE();

            }
            else
            {
                //点击屏幕
                if (m_isHaveData && Input.GetMouseButtonDown(0))
                {
                    // m_isHaveData stays false until SetData, so clicks before beginTime are
                    // ignored. Only circle 1 is tested, even when more markers are shown.
                    if (m_QTEPosDic.ContainsKey(1) && PointInterCircle(DragPosToScreenPos((Vector2)Input.mousePosition), m_QTEPosDic[1], m_QTERadiusDic[1]))
                    {
                        Debug.Log("点中一个按钮");

                        m_CompleteCallBack(m_targetClickIndex);

                        CloseQTE();
                    }
                    else
                    {
                        Debug.Log("没点中");
                    }
                }
            }
        }
    }

    /// <summary>
    /// 判断点是否在圆内
    /// </summary>
    /// <param name="point"></param>
    /// <param name="centerPoint"></param>
    /// <param name="Radius"></param>
    /// <returns></returns>
    bool PointInterCircle(Vector2 point, Vector2 centerPoint, float Radius)
    {
        // A distance equal to the radius counts as inside.
        if (Vector2.Distance(point, centerPoint) <= Radius)
        {
            return true;
        }

        return false;

    }


    /// <summary>
    /// 显示Qte
    /// </summary>
    /// <param name="gestureType"></param>
    public void ShowQTE(int gestureId,int gestureType, int targetClickIndex, COMPLETE_CALLBACK completeCallBack = null)
    {
        m_CompleteCallBack = completeCallBack;

        m_gestureType = gestureType;

        m_targetClickIndex = targetClickIndex;

        m_GestureVo = DataEntry.gestureModel.GetGestureVo(gestureId);

        // Resetting the timer and flags lets a reused component start a new gesture from zero.
        m_timeLine = 0f;

        m_isBegan = false;
        m_isEnd = false;

        m_isHaveData = false;

        m_tempGestureId = gestureId;
    }

    /// <summary>
    /// 设置显示数据
    /// </summary>
    public void SetData()
    {
        m_QTEPosDic.Clear();

        // Copies the centres into a new dictionary; keys 1..N are expected, with matching keys in
        // radiusDic.
        m_QTEPosDic = new Dictionary<int, Vector2>(m_GestureVo.centerPosDic);

        //根据情况生成点的数量
        for (int i = 1; i <= m_TransDic.Count; i++)
        {
            if (i <= m_GestureVo.centerPosDic.Count)
            {

                m_TransDic[i].anchoredPosition = m_GestureVo.centerPosDic[i];
                // Width and height both take the radius value.
                m_TransDic[i].sizeDelta = new Vector2(m_GestureVo.radiusDic[i], m_GestureVo.radiusDic[i]);

                m_QTERadiusDic.Add(i, m_GestureVo.radiusDic[i]);

                m_TransDic[i].gameObject.SetActiveExt(true);
            }
            else
            {
                m_TransDic[i].gameObject.SetActiveExt(false);
            }
        }

        if(m_targetObj.GetComponent<QTEUI_1056>() == null)
        {
            m_qteUi_1056 = m_targetObj.AddComponent<QTEUI_1056>();
        }
        else
        {
            m_qteUi_1056 = m_targetObj.GetComponent<QTEUI_1056>();
        }

        // The display gets the gesture's active length; for example, beginTime 1 and endTime 4
        // give 3.
        m_qteUi_1056.ShowQTEUI_1056(m_GestureVo.protoId, m_GestureVo.endTime - m_GestureVo.beginTime);
 
        
        // Moves the object back from its parked pool position.
        m_tempTrans.anchoredPosition = Vector2.zero;

        m_isHaveData = true;
    }

    /// <summary>
    /// 关闭QTE界面
    /// </summary>
    public void CloseQTE()
    {
        m_QTEPosDic.Clear();
        m_QTERadiusDic.Clear();

        m_qteUi_1056.CloseQTEUI_1056();

        if (m_MaskFingerObject != null)
        {
            Singleton<BattlePanelView>.GetInstance().BattleQTEUI.ReturnQTETemplateObj(m_MaskFingerObject);
        }

        // Stops Update processing until the next ShowQTE.
        m_gestureType = -1;


    }

    /// <summary>
    /// 触摸坐标转换屏幕坐标
    /// </summary>
    /// <param name="dragPos"></param>
    /// <returns></returns>
    private Vector2 DragPosToScreenPos(Vector2 dragPos)
    {
        // Same scaling as the line version: the pixel position divided by the screen size, times
        // the design size.
        return new Vector2(dragPos.x / Screen.width * GameTools.DEFAULT_SCREEN_WIDTH, dragPos.y / Screen.height * GameTools.DEFAULT_SCREEN_HEIGHT);
    }
}
