/*
 * Wraps one pooled tip row cloned from a template. InitData clones the template once and caches
 * its images and label. InitForUse places and shows the row, SetItemId fills it from the item
 * data, SetAlpha fades it and Clear hides it for reuse. InitData must run before the other
 * members, because they use the cached components.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
class ItemTipsElement : IzPoolElement, TipsElementInterface
{
    private GameObject m_kTarget;
    private RectTransform m_kTargetTrans;
    private Image m_imgBackground;
    private Image m_imgQuality;
    private Image m_imgItemIcon;
    private Image m_imgFrameBG;
    private Text m_txtTextContent;

    /// <summary>
    /// Expects param to be the template GameObject; the clone is parented under the template's own
    /// parent and stays hidden until InitForUse.
    /// </summary>
    public void InitData(object param = null)
    {
        var original = param as GameObject;
        m_kTarget = GameObjectExt.Instantiate(original) as GameObject;
        m_kTargetTrans = m_kTarget.GetComponent<RectTransform>();
        m_imgFrameBG = m_kTarget.GetComponent<Image>();
        m_imgBackground = m_kTargetTrans.FindChild("Background").GetComponent<Image>();
        m_imgQuality = m_kTargetTrans.FindChild("Quality").GetComponent<Image>();
        m_imgItemIcon = m_kTargetTrans.FindChild("ItemIcon").GetComponent<Image>();
        m_txtTextContent = m_kTargetTrans.FindChild("ItemName").GetComponent<Text>();
        m_txtTextContent.text = "";
        
        m_kTargetTrans.SetParentExt(original.GetComponent<RectTransform>().parent);
        m_kTarget.SetActiveExt(false);
    }

    public void InitForUse(object param = null)
    {
        // This is an unboxing cast, so param must be a boxed float or the call throws; only the
        // anchored y changes, and x keeps the template's value.
        var pos = (float) param;
        m_kTargetTrans.anchoredPosition = new Vector2(m_kTargetTrans.anchoredPosition.x, pos);

        SetAlpha(1f);
        m_kTarget.SetActiveExt(true);
    }

    public void Clear()
    {
        m_txtTextContent.text = "";
        m_kTarget.SetActiveExt(false);
    }

    public void Recycle()
    {
    }

    public void Destroy()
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

    public void SetAlpha(float value)
    {
        var bgCol = m_imgBackground.color;
        var qualityCol = m_imgQuality.color;
        var iconCol = m_imgItemIcon.color;
        var textCol = m_txtTextContent.color;
        var frameNGCol = m_imgFrameBG.color;
        // Clamps to 0..1, so 1.5 becomes 1 and -0.2 becomes 0; each graphic keeps its own RGB and
        // only alpha changes.
        var v = Mathf.Clamp01(value);
        m_imgBackground.color = new Color(bgCol.r, bgCol.g, bgCol.b, v);
        m_imgQuality.color = new Color(qualityCol.r, qualityCol.g, qualityCol.b, v);
        m_imgItemIcon.color = new Color(iconCol.r, iconCol.g, iconCol.b, v);
        m_txtTextContent.color = new Color(textCol.r, textCol.g, textCol.b, v);
        m_imgFrameBG.color = new Color(frameNGCol.r, frameNGCol.g, frameNGCol.b, v);
    }

    public bool SetItemId(int itemId, int itemNum)
    {
        var vo = DataEntry.itemModel.GetItemVo(itemId);
        // With no record for itemId nothing is touched and false is returned, so the row keeps
        // whatever it showed before.
        if (vo == null)
        {
            return false;
        }

        SpriteManager.Instance.SetImage(m_imgItemIcon, string.Format("{0}_{1}", vo.icon, 80));
        SpriteManager.Instance.SetImage(m_imgQuality, string.Format("quality_{0}", vo.quality));
        // Text is the name, then x, then the count, so "Potion" and 3 give "Potionx3"; the next
        // line replaces the whole text colour, alpha included.
        m_txtTextContent.text = string.Format("{0:s}x{1}", vo.itemName, itemNum);
        m_txtTextContent.color = Engine.ColorManager.Instance.GetQualityColor(vo.quality);
        return true;
    }
}
