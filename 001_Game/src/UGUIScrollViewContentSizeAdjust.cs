/*
 * Resizes the object it is attached to, a ScrollRect content holding a GridLayoutGroup, so that
 * the scroll area fits the number of grid children. Awake caches the grid, this transform, the
 * parent and the parent's ScrollRect, then sizes once; AdjustGridSize has to be called again after
 * children are added or removed. The grid's constraint decides whether height or width grows.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ScrollView的Content Size调整类，动态调整Content的大小使之适应GridLayoutGroup的内容
/// </summary>
class UGUIScrollViewContentSizeAdjust : MonoBehaviour
{
    GridLayoutGroup m_kTargetGrid;  //这个类必须挂载到需要调整大小的Content对象
    ScrollRect m_kScrollRect;   //ScrollView组件
    RectTransform m_kParentTransform;   //父对象（ScrollView Minisk）引用
    RectTransform m_kTargetTransform;   //当前这个物体的引用

    // Use this for initialization
    void Awake()
    {
        m_kTargetGrid = base.GetComponent<GridLayoutGroup>();
        m_kParentTransform = base.gameObject.transform.parent as RectTransform;
        m_kTargetTransform = base.gameObject.transform as RectTransform;
        // The ScrollRect is expected on the direct parent; if it is missing, AdjustGridSize does
        // nothing.
        m_kScrollRect = m_kParentTransform.gameObject.GetComponent<ScrollRect>();

        AdjustGridSize();
    }

    void Start()
    {

    }

    /// <summary>
    /// 调整ScrollView的GridLayoutGroup的大小
    /// </summary>
    public void AdjustGridSize()
    {
        //检查组件引用是否为null
        if (m_kTargetGrid != null && m_kParentTransform != null && m_kScrollRect != null)
        {
            //取得子对象总数
            var childrenCnt = base.gameObject.transform.childCount;
            //根据需要摆放的顺序取得行数或列数
            var constraintCnt = m_kTargetGrid.constraintCount;
            //计算出需要摆放的方向上的数量
            var direction = Mathf.CeilToInt((float)childrenCnt / (float)constraintCnt);            
            //计算GridLayoutGroup的大小
            Vector2 cellSize = m_kTargetGrid.cellSize;
            // Example with FixedColumnCount 3 and 7 children: ceil(7/3) = 3 rows; with cell height
            // 100 and spacing 10, total = 110 * 3 = 330, raised to the parent height if that is
            // larger, e.g. 400.
            Vector2 spacing = m_kTargetGrid.spacing;
            float itemLength;
            float totalLength;
            switch (m_kTargetGrid.constraint)
            {
                case GridLayoutGroup.Constraint.FixedColumnCount:
                    itemLength = cellSize.y + spacing.y;
                    totalLength = itemLength * direction;
                    // The content is never smaller than the viewport along the scroll axis.
                    if (totalLength < m_kParentTransform.rect.height)
                    {
                        totalLength = m_kParentTransform.rect.height;
                    }
                    //调整自身宽高
                    m_kTargetTransform.sizeDelta = new Vector2(m_kTargetTransform.rect.width, totalLength);
                    // Anchoring to the top center and offsetting by half the height puts the top
                    // edge at the parent's top, given a centered pivot, so scrolling starts at the
                    // first row.
                    m_kTargetTransform.anchorMin = new Vector2(0.5f, 1);
                    m_kTargetTransform.anchorMax = new Vector2(0.5f, 1);
                    m_kTargetTransform.anchoredPosition = new Vector2(0, -totalLength / 2);
                    break;
                case GridLayoutGroup.Constraint.FixedRowCount:
                    itemLength = cellSize.x + spacing.x;
                    totalLength = itemLength * direction;
                    if (totalLength < m_kParentTransform.rect.width)
                    {
                        totalLength = m_kParentTransform.rect.width;
                    }
                    //调整自身宽高
                    m_kTargetTransform.sizeDelta = new Vector2(totalLength, m_kTargetTransform.rect.height);
                    // Same idea horizontally: anchored at the left middle so the first column
                    // starts at the parent's left edge.
                    m_kTargetTransform.anchorMin = new Vector2(0, 0.5f);
                    m_kTargetTransform.anchorMax = new Vector2(0, 0.5f);
                    m_kTargetTransform.anchoredPosition = new Vector2(-totalLength / 2, 0);
                    break;
                // Flexible and any other constraint leave the size unchanged; itemLength is only
                // assigned.
                case GridLayoutGroup.Constraint.Flexible:
                    itemLength = -1;
                    break;
                default:
                    itemLength = -1;
                    break;
            }
        }
    }
}
