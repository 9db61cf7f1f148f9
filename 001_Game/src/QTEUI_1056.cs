/*
 * Builds and animates a gesture's icon set. ShowQTEUI_1056 looks up the GestureVo, creates one
 * child Image per icon id keyed from 1, and places each at the gesture's icon position. Over
 * timeLine it then scales icon 1 toward icon 2's width and spins icons 2 and 3 one full turn.
 * CloseQTEUI_1056 calls Reset, which returns the scales to 1, destroys this component and calls
 * DestoryChild on its object.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// --把上下左右"快速"的转一整圈
/// 给了1,2,3,4,5,6 这几个ICON操作界面，
/// 给了一个开始引导动画:
/// 2，3从1的位置顺时针旋转一圈回到1的位置。
/// 5，6 随2，3一起转，玩家操作4，5,6的移动。最终达成1234的方位。
/// ------xml------
/// <QTE id="1056" out_time="5" initiative="初始玩法" behavior_mode="3070"
///           play_skill="null" play_animation="QTE_L_ATK_01" finish_animation_and_skill="QTE_BREAK" finish_str="暴击!"
///           QTE_anim="QTE_rocla" QTE_time="5s"/>
/// ---------------
/// 
/// </summary>
public class QTEUI_1056 : MonoBehaviour
{
    /// <summary>
    /// All four dictionaries use keys 1..N matching iconIdList positions; Add throws on a repeated
    /// key, so ShowQTEUI_1056 runs once per instance.
    /// </summary>
    Dictionary<int, GameObject> m_QTEObjDic;
    Dictionary<int, Image> m_QTEImageDic;
    RectTransform parentTrans;
    Dictionary<int, Vector2> m_ImageSizeDic;
    Dictionary<int, RectTransform> m_ImageRectDic;
    void Awake()
    {
        m_QTEObjDic = new Dictionary<int, GameObject>();
        m_QTEImageDic = new Dictionary<int, Image>();
        m_ImageSizeDic = new Dictionary<int, Vector2>();
        m_ImageRectDic = new Dictionary<int, RectTransform>();
    }
    // Use this for initialization
    void Start()
    {
    }

    bool m_isActive = false;
    float m_timeLine;
    GestureVo m_gestureVo;
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 有这个ui，说明触发了这种gesture，然后启动刷新gifui计时
    /// </summary>
    /// <param name="gestureId"></param>
    /// <param name="timeLine"></param>
    public void ShowQTEUI_1056(int gestureId, float timeLine)
    {
        m_timeLine = timeLine;
        m_isActive = true;
        m_gestureVo = DataEntry.gestureModel.GetGestureVo(gestureId);
        // Keys start at 1 while iconIdList is zero-based, hence the i-1 index.
        for (int i = 1; i <= m_gestureVo.iconIdList.Count; i++)
        {
            m_QTEObjDic.Add(i, new GameObject());
            m_QTEObjDic[i].transform.SetParentExt(this.gameObject.transform);
            if (m_QTEObjDic[i].GetComponent<Image>() == null)
            {
                m_QTEImageDic.Add(i, m_QTEObjDic[i].AddComponent<Image>());
            }
            SpriteManager.GetInstance().SetImage(m_QTEImageDic[i], m_gestureVo.iconIdList[i-1]);
            m_ImageRectDic.Add(i, m_QTEObjDic[i].transform as RectTransform);
            m_ImageSizeDic.Add(i, m_ImageRectDic[i].sizeDelta);
            m_ImageRectDic[i].gameObject.ResetAll();
            m_ImageRectDic[i].anchoredPosition = DataEntry.gestureModel.GetGestureVo(gestureId).iconPosVec;
        }
        //图标1缩放到图标2的宽度
        Tween scaleTween = m_ImageRectDic[1].DOScale(m_ImageRectDic[2].sizeDelta.x / m_ImageRectDic[1].sizeDelta.x, m_timeLine).SetUpdate(true).SetEase(Ease.Linear);
        scaleTween.OnComplete(() =>
        {
            // A near-zero duration tween snaps icon 1 back to scale 1 once the scaling ends.
            m_ImageRectDic[1].DOScale(1, 0.0001f);
        });
        //旋转图标2，3
        Tween rotateTween = m_ImageRectDic[2].DORotate(new Vector3(0, 0, -360), m_timeLine, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetUpdate(true);
        if (m_ImageRectDic.ContainsKey(3))
            m_ImageRectDic[3].DORotate(new Vector3(0, 0, -360), m_timeLine, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetUpdate(true);
    }
    public void CloseQTEUI_1056()
    {
        m_isActive = false;
        Reset();
    }
    public void Reset()
    {
        // Reads m_gestureVo, so it must follow ShowQTEUI_1056; scales are reset before the
        // children are removed.
        for (int i = 1; i <= m_gestureVo.iconIdList.Count; i++)
        {
            m_ImageRectDic[i].DOScale(1, 0.0001f);
        }
        GameObjectExt.Destroy(this.gameObject.GetComponent<QTEUI_1056>());
        this.gameObject.DestoryChild();
    }
}
