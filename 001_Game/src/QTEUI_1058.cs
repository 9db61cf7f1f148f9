using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// --把上下左右"慢速"的转一整圈，会给的操作的引导动画--
/// 给了上下左右ICON的x操作界面，没有给开始引导动画,或有开始引导动画(壁画)
///<QTE id="1057" out_time="5" initiative="初始玩法" behavior_mode="3070"
///           play_skill="0400003" play_animation="QTE_L_ATK_02" finish_animation_and_skill="QTE_BREAK" finish_str="暴击!"
///           QTE_anim="QTE_roctl" QTE_time="10s"/>
/// </summary>
public class QTEUI_1058 : MonoBehaviour
{
    /* * UI界面对象 / gameobj */
    Dictionary<int, GameObject> m_QTEObjDic;
    /* * UI界面对象中的image组件 / Image field adapt to gameobj compoment at once */
    Dictionary<int, Image> m_QTEImageDic;
    RectTransform parentTrans;
    /* * 收藏初始化场景下image.sizeDelta的值, 在其他地方使用，比如判断两个image扎堆 / save the Vector2 sizeDelta of image */
    Dictionary<int, Vector2> m_ImageSizeDic;
    /* * 收藏初始化场景下rectTrans */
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
    public void ShowQTEUI_1058(int gestureId, float timeLine)
    {
        m_timeLine = timeLine;
        m_isActive = true;
        m_gestureVo = DataEntry.gestureModel.GetGestureVo(gestureId);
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
    }
    public void CloseQTEUI_1058()
    {
        m_isActive = false;
        Reset();
    }
    public void Reset()
    {
        GameObjectExt.Destroy(this.gameObject.GetComponent<QTEUI_1058>());
        this.gameObject.DestoryChild();
    }
}
