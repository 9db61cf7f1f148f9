/*
 * Runs one draw-line QTE on a pooled template object. ShowQTE stores the gesture data and
 * completion callback and restarts a timer. Update advances the timer, calls SetData once at
 * beginTime to place up to five circle markers and start the QTEUI_1058 display, and calls
 * CloseQTE once at endTime. In between, each moved touch is converted to design-resolution
 * coordinates and recorded; when a touch ends, IsLineAllInInside checks whether the stroke passed
 * through the circles in key order, and on success the callback fires and the QTE closes. CloseQTE
 * clears the circle data, stops the display and returns the object to BattleQTEUI's pool.
 */
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine;
using Engine;
using UnityEngine.UI;
using LitJson;

public class BattleQTEUIWithLine : MonoBehaviour
{
    public delegate void COMPLETE_CALLBACK(object param = null);

    private GameObject m_MaskFingerObject;


    /// <summary>
    /// Circle centres keyed 1..N as in the gesture data; IsLineAllInInside walks them in key order.
    /// </summary>
    private Dictionary<int, Vector2> m_QTEPosDic;
    /// <summary>
    /// Circle radii under the same keys as m_QTEPosDic; SetData fills it and CloseQTE empties it.
    /// </summary>
    private Dictionary<int, float> m_QTERadiusDic;

    /// <summary>
    /// Marker children named "1" to "5" under this object, so at most five circles can be shown.
    /// </summary>
    private Dictionary<int, RectTransform> m_TransDic;

    private RectTransform m_TargetTrans;
    private Image m_TargetImage;

    private COMPLETE_CALLBACK m_CompleteCallBack;

    private RectTransform m_tempTrans;


    private GameObject m_targetObj;

    private float m_timeLine;

    /// <summary>
    /// Both start true, so Update runs neither the begin step nor the end step until ShowQTE sets
    /// them to false.
    /// </summary>
    private bool m_isBegan = true;
    private bool m_isEnd = true;

    private bool m_isHaveData = false;

    private GestureVo m_GestureVo;

    private int m_PointIndex = 0;

    /// <summary>
    /// Touch points of the current stroke, keyed from 1 upward because m_PointIndex is raised
    /// before each Add.
    /// </summary>
    private Dictionary<int, Vector2> m_DragPointDic;
    private Dictionary<int, Vector2> m_ClickPointDic;

    /// <summary>
    /// A value of -1 means idle; Update only does work while this equals DrawLine.
    /// </summary>
    private int m_gestureType = -1;

    private QTEUI_1058 m_qteUi_1058;
    private void Awake()
    {
        m_QTEPosDic = new Dictionary<int, Vector2>();
        m_QTERadiusDic = new Dictionary<int, float>();

        m_TransDic = new Dictionary<int, RectTransform>();

        m_DragPointDic = new Dictionary<int, Vector2>();
        m_ClickPointDic = new Dictionary<int, Vector2>();

        m_DragPointDic.Clear();

        m_PointIndex = 0;

       

        m_MaskFingerObject = gameObject;

        m_tempTrans = m_MaskFingerObject.transform as RectTransform;

        //根据情况生成点的数量
        RectTransform tempRect = null;
        for (int i = 1; i <= 5; i++)
        {
            tempRect = m_MaskFingerObject.transform.Find(i + "") as RectTransform;

            m_TransDic.Add(i, tempRect);
        }

        m_targetObj = m_MaskFingerObject.transform.Find("targetPic").gameObject;
        m_TargetTrans = m_targetObj.transform as RectTransform;
        m_TargetImage = m_TargetTrans.GetComponent<Image>();
    }

    private void Update()
    {
	
	    // In the Windows and macOS editors Update returns here, so the timer does not advance and
	    // the QTE neither begins nor ends there.
	    if (Application.platform == RuntimePlatform.WindowsEditor ||
	        Application.platform == RuntimePlatform.OSXEditor)
	    {
	        return;
	    }

        m_timeLine += Time.deltaTime;

        if (m_gestureType == (int)EnumGestureType.DrawLine)
        {
            if (m_timeLine >= m_GestureVo.beginTime && m_isBegan == false)
            {
                m_isBegan = true;

                SetData();

            }

            // The end check is an if/else, so touches are read on every frame in which the end
            // step does not run.
            if (m_timeLine >= m_GestureVo.endTime && m_isEnd == false)
            {
                m_isEnd = true;

                CloseQTE();

            }
            else
            {

                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Moved)
                    {
                        // Raising the index before adding keeps the keys contiguous (1, 2, 3…),
                        // which IsLineAllInInside relies on when it reads i and i+1.
                        m_PointIndex++;

                        m_DragPointDic.Add(m_PointIndex, DragPosToScreenPos(touch.position));
                    }

                    if (touch.phase == TouchPhase.Ended)
                    {
                        if (IsLineAllInInside())
                        {
                            Debug.Log("穿过所有的了");
                            m_CompleteCallBack(null);
                            CloseQTE();
                        }
                        else
                        {
                            Debug.Log("没有穿过");
                        }

                        // The stroke is discarded when the touch ends, whether or not it
                        // succeeded, so each new stroke is judged on its own.
                        m_DragPointDic.Clear();

                        m_PointIndex = 0;
                    }
                }

            }
        }
    }

    /// <summary>
    /// 画线结束位置的情况
    /// </summary>
    /// <returns></returns>
    private bool IsLineAllInInside()
    {
        // vertexIndex is the key of the last circle crossed; only circles with a higher key are
        // tested, so the circles must be crossed in key order.
        int vertexIndex = 0;
        int destroyCount = 0;

        Debug.Log("m_DragPointDic.Count==="+m_DragPointDic.Count);
        // Tests each pair of consecutive points as a segment. With fewer than two points no
        // segment is tested, and the result is true only if there are no circles.
        for (int i = 1; i <= m_DragPointDic.Count-1; i++ )
        {

            for (int j = vertexIndex + 1; j <= m_QTEPosDic.Count; j++)
            {
                if (j > vertexIndex)
                {
                    bool isIn = LineInterCircle(m_DragPointDic[i], m_DragPointDic[i + 1], m_QTEPosDic[j], m_QTERadiusDic[j]);

                    // One segment can cross several circles in turn, because later j values still
                    // exceed the updated vertexIndex. Example with circles 1..3: segment 1–2
                    // crosses circle 1 (vertexIndex 1, count 1), then segment 2–3 crosses circles
                    // 2 and 3 (count 3), so the check returns true.
                    if (isIn)
                    {
                        vertexIndex = j;

                        Debug.Log("Index====="+ vertexIndex);

                        destroyCount++;

                    }

                }
            }
        }

        if (destroyCount >= m_QTEPosDic.Count)
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// 直线与圆的位置关系
    /// </summary>
    /// <param name="ptStart"></param>
    /// <param name="ptEnd"></param>
    /// <param name="ptCenter"></param>
    /// <param name="Radius"></param>
    /// <returns></returns>
    private bool LineInterCircle(Vector2 ptStart, Vector2 ptEnd, Vector2 ptCenter, float Radius)
    {

        // Both spans are clamped to at least 1e-05; if both equal that floor, the segment is
        // treated as a single point and only its distance to the centre is tested.
        float sx = Mathf.Max(1e-05f, Mathf.Abs(ptEnd.x - ptStart.x));
        float sy = Mathf.Max(1e-05f, Mathf.Abs(ptEnd.y - ptStart.y));


        if (sx == 1e-05f && sy == 1e-05f)
        {
            if (Vector2.Distance(ptStart, ptCenter) <= Radius)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //圆心往直线方向到端点距离小于圆半径 判断开始和结束端点，判断圆心坐标垂直投影点是否在开始点和结束点之间 投影点坐标大于两个端点坐标之间，线不相关
        else if (Vector2.Distance(ptStart, ptCenter) <= Radius || Vector2.Distance(ptEnd, ptCenter) <= Radius)
        {
            return true;
        }
        else if (VerticalPointInCircle(ptStart, ptEnd, ptCenter, Radius) == true)
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// 投影点是否在响应圈内
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <param name="centerPoint"></param>
    /// <param name="r"></param>
    /// <returns></returns>
    private bool VerticalPointInCircle(Vector2 point1, Vector2 point2, Vector2 centerPoint, float r)
    {
        float A = -2f*centerPoint.x;
        float B = -2f * centerPoint.y;

        float sx = Mathf.Max(1e-05f, Mathf.Abs(point2.x - point1.x));
        float sy = Mathf.Max(1e-05f, Mathf.Abs(point2.y - point1.y));


        if (sx == 1e-05f && sy == 1e-05f)
        {
            if (Vector2.Distance(point1, centerPoint) <= r)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {

            Vector2 dir = point2 - point1;
            // t is the position of the centre's projection along the segment, as a fraction of its
            // length. Example: point1 (0,0), point2 (10,0), centre (4,3), r 5 give dir (10,0), dot
            // 40, sqrMagnitude 100, t 0.4, foot (4,0) and distance 3, so the result is true.
            float t = Vector2.Dot(centerPoint - point1, dir)/dir.sqrMagnitude;//投影点在线段上的比例
            Vector2 foot = point1 + dir*t;//投影点坐标

            // A foot at or beyond either endpoint gives false here; LineInterCircle covers those
            // cases by testing the endpoints directly first.
            if (t > 0f && t < 1f)//判断开始和结束点位,垂足在其中,到直线距离小于圆的半径
            {
                float u = Vector2.Distance(centerPoint, foot);//到直线距离

                if (u > r)
                {

                    return false;
                }
                else
                {

                    return true;

                }

            }
            else
            {

                return false;
            }
        }
    }

    
    /// <summary>
    /// 显示Qte
    /// </summary>
    /// <param name="gestureType"></param>
    public void ShowQTE(int gestureId,int gestureType, COMPLETE_CALLBACK completeCallBack = null)
    {
        m_CompleteCallBack = completeCallBack;
        m_gestureType = gestureType;

       m_GestureVo = DataEntry.gestureModel.GetGestureVo(gestureId);

       // Resetting the timer and flags lets a reused component start a new gesture from time zero.
       m_timeLine = 0f;

        m_isBegan = false;
        m_isEnd = false;

        m_isHaveData = false;
    }

    /// <summary>
    /// 设置显示数据
    /// </summary>
    public void SetData()
    {
        m_QTEPosDic.Clear();

        // Copies the gesture's centres into a new dictionary, so later Clear calls here leave the
        // gesture data untouched. The keys must run 1..N, and radiusDic must hold the same keys.
        m_QTEPosDic = new Dictionary<int,Vector2>(m_GestureVo.centerPosDic);

        //根据情况生成点的数量
        for (int i = 1; i <= m_TransDic.Count; i++)
        {
            if (i <= m_GestureVo.centerPosDic.Count)
            {

                m_TransDic[i].anchoredPosition = m_GestureVo.centerPosDic[i];
                // Width and height both take the radius value.
                m_TransDic[i].sizeDelta = new Vector2(m_GestureVo.radiusDic[i], m_GestureVo.radiusDic[i]);

                m_QTERadiusDic.Add(i,m_GestureVo.radiusDic[i]);


                m_TransDic[i].gameObject.SetActive(true);
            }
            else
            {
                m_TransDic[i].gameObject.SetActive(false);
            }
        }

        m_TargetTrans.gameObject.SetActive(true);

        if (m_targetObj.GetComponent<QTEUI_1058>() == null)
        {
            m_qteUi_1058 = m_targetObj.AddComponent<QTEUI_1058>();
        }
        else
        {
            m_qteUi_1058 = m_targetObj.GetComponent<QTEUI_1058>();
        }

        // The display is started with a fixed 5 as its second argument, while the click version
        // passes the gesture's duration.
        m_qteUi_1058.ShowQTEUI_1058(m_GestureVo.protoId, 5f);

        
        // Brings the pooled object back from its parked position to the origin.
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

        m_qteUi_1058.CloseQTEUI_1058();

        if (m_MaskFingerObject != null)
        {
            // Returns this object to the battle panel's QTE pool. The component stays attached,
            // and BattleQTEUI.ShowQTE reuses or removes it on the object's next use.
            Singleton<BattlePanelView>.GetInstance().BattleQTEUI.ReturnQTETemplateObj(m_MaskFingerObject);
        }

        // Setting -1 stops Update from processing until the next ShowQTE.
        m_gestureType = -1;

    }

    /// <summary>
    /// 触摸坐标转换屏幕坐标
    /// </summary>
    /// <param name="dragPos"></param>
    /// <returns></returns>
    private Vector2 DragPosToScreenPos(Vector2 dragPos)
    {
        // Scales a pixel position to the design resolution; for example, x 540 on a
        // 1080-pixel-wide screen becomes half of DEFAULT_SCREEN_WIDTH.
        return new Vector2(dragPos.x / Screen.width * GameTools.DEFAULT_SCREEN_WIDTH, dragPos.y / Screen.height * GameTools.DEFAULT_SCREEN_HEIGHT);
    }
}
