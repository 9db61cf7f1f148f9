/*
 * A pooled popup element that shows a combat-power number as up to six digit sprites. InitData
 * clones the template once, caches its child images, places the clone under the template's parent
 * and hides it. InitForUse fills in the digits, resets the height and shows the clone. Clear hides
 * it again for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
class PowerUpElement : IzPoolElement, PowerElementInterface
{
    private GameObject m_kTarget;
    private RectTransform m_kTargetTrans;
    /// <summary>
    /// This field is static, so it is shared by all elements and overwritten by every InitData
    /// call.
    /// </summary>
    private static float m_fPowerUpPosY;

    private Image m_imgPowerWord;
    private Image m_imgAdd;
    private Dictionary<int, Image> m_imgDic;
    private Dictionary<int, GameObject> m_imgObjDic;

    public float beginTime = 0;    

    /// <summary>
    /// param must be the template GameObject, with children "zhanli", "addImage" and "Grid/1" to
    /// "Grid/6". A missing child makes FindChild return null, and the following GetComponent then
    /// throws.
    /// </summary>
    public void InitData(object param = null)
    {
        GameObject _kTargetTmpl = param as GameObject;
        m_kTarget = GameObjectExt.Instantiate(_kTargetTmpl) as GameObject;
        m_kTargetTrans = m_kTarget.GetComponent<RectTransform>();
        m_fPowerUpPosY = m_kTargetTrans.anchoredPosition.y;

        m_imgDic = new Dictionary<int, Image>();
        m_imgObjDic = new Dictionary<int, GameObject>();
        m_imgPowerWord = m_kTargetTrans.FindChild("zhanli").GetComponent<Image>();
        SpriteManager.GetInstance().SetImage(m_imgPowerWord, "zhanli", false);
        m_imgAdd = m_kTargetTrans.FindChild("addImage").GetComponent<Image>();

        for (int i = 1; i <= 6; i++)
        {
            m_imgObjDic[i] = m_kTargetTrans.FindChild("Grid/" + i).gameObject;
            m_imgDic[i] = m_imgObjDic[i].GetComponent<Image>();
        }

        // Because worldPositionStays is false, the clone keeps its local layout values and sits
        // beside the template.
        m_kTargetTrans.SetParent(_kTargetTmpl.GetComponent<RectTransform>().parent, false);
        m_kTarget.SetActive(false);

    }

    public void InitForUse(object param = null)
    {
        // param must be a boxed int, because unboxing any other type throws.
        int iPower = (int)param;
        string strPower = iPower.ToString();
        // For 12345, slots 1 to 5 show sprites zhanlishuzi1 to zhanlishuzi5 and slot 6 is hidden.
        // A number longer than six characters shows only its first six.
        for (int i = 1; i <= 6; i++)
        {
            if (i <= strPower.Length)
            {
                m_imgObjDic[i].SetActive(true);
                SpriteManager.GetInstance().SetImage(m_imgDic[i], "zhanlishuzi" + strPower.Substring(i - 1, 1), false);
            }
            else
            {
                m_imgObjDic[i].SetActive(false);
            }
        }

        // Restores the stored start height and keeps x, which undoes any vertical movement from
        // the previous use.
        m_kTargetTrans.anchoredPosition = new Vector2(m_kTargetTrans.anchoredPosition.x, m_fPowerUpPosY);
        m_kTarget.SetActive(true);
    }

    public void Clear()
    {
        m_kTarget.SetActive(false);        
    }

    public void Destroy()
    {
    }

    public void Recycle()
    {
    }

    public GameObject GetTarget()
    {
        return m_kTarget;
    }

    public RectTransform GetTargetTrans()
    {
        return m_kTargetTrans;
    }
}//powerup component end
