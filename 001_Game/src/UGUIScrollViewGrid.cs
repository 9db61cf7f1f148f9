/*
 * Clones a prefab under a container and lays the clones out as a grid. The call order is
 * SetTargetContainer, SetPrefab, AddItem for as many copies as needed, then ArrangeItems. In
 * horizontal mode items fill m_ColNum columns across and rows grow downward, and the container
 * height is resized to fit. In vertical mode items fill m_RowNum rows and new columns grow to the
 * right.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
// Grid要求每一项的prefab的结构级别相同
public class UGUIScrollViewGrid : MonoBehaviour
{
    // ScrollView允许的滑动方向，存在交集
    public bool m_Vertical = false;
    public bool m_Horizontal = true;
    // 每一项元素的间隔
    public float m_VerticalGap = 10f;
    public float m_HorizontalGap = 10f;
    // 每一行的个数
    public int m_RowNum = 1;
    public int m_ColNum = 1;
    // ScrollView的内容区域
    public GameObject m_TargetContainer;
    // 列表中的每一项
    public GameObject m_Prefab;
    // 存放每一项的容器
    private IList<GameObject> m_ItemList;
    // 记录元素插入的位置
    private Vector2 m_CurrentInsertPositon;

    void Awake()
    {
        m_ItemList = new List<GameObject>();
        m_CurrentInsertPositon = new Vector2(m_VerticalGap, m_HorizontalGap);
    }

    // 设置ScrollView容器
    public void SetTargetContainer(GameObject gameObj)
    {
        m_TargetContainer = gameObj;
        RectTransform targetTransform = m_TargetContainer.GetComponent<RectTransform>();
        // If both direction flags are set, the horizontal anchors are used; with neither set, the
        // anchors are left unchanged.
        if (m_Horizontal)
        {
            // 横版ScrollView
            targetTransform.anchorMin = new Vector2(0, 1);
            targetTransform.anchorMax = new Vector2(1, 1);
        }
        else if (m_Vertical)
        {
            // 竖版ScrollView
            targetTransform.anchorMin = new Vector2(0, 0);
            targetTransform.anchorMax = new Vector2(0, 1);
        }
    }

    // 设置ScrollView中每一个item
    public void SetPrefab(GameObject gameObj)
    {
        m_Prefab = gameObj;
    }

    // 添加item容器
    public void AddItem(int itemNum = 1)
    {
        // The prefab itself is given a top-left anchor and pivot so that every clone inherits them
        // and positions count from the container's top-left corner.
        RectTransform prefabRectTransform = m_Prefab.GetComponent<RectTransform>();
        prefabRectTransform.anchorMin = new Vector2(0, 1);
        prefabRectTransform.anchorMax = new Vector2(0, 1);
        prefabRectTransform.pivot = new Vector2(0, 1);
        // Items are appended to any already created; an itemNum of zero or less adds none.
        for (int i = 0; i < itemNum; ++i)
        {
            GameObject tempGameObj = GameObjectExt.Instantiate((Object)m_Prefab) as GameObject;
            UtilsExtends.SetParentExt(tempGameObj.GetComponent<RectTransform>(), m_TargetContainer.GetComponent<RectTransform>(), false);
            m_ItemList.Add(tempGameObj);
        }
    }
    // 安排元素的位置摆放
    public void ArrangeItems()
    {
        float gapX, gapY;
        RectTransform tempTargetContainer = m_TargetContainer.GetComponent<RectTransform>();
        float targetWidth = tempTargetContainer.rect.width;
        float targetHeight = tempTargetContainer.rect.height;
        RectTransform rectTransform = m_Prefab.GetComponent<RectTransform>();
        float prefabWidth = rectTransform.rect.width;
        float prefabHeight = rectTransform.rect.height;

        int i = 0;
        int count = m_ItemList.Count;
        int distanceRank = 0;
        int distanceItem = 0;
        if (m_Vertical)
        {
            // Vertical mode splits the container height into m_RowNum equal cells and centers the
            // prefab in each; gapX holds that centering margin.
            gapY = (float)targetHeight / m_RowNum;
            gapX = (gapY - prefabHeight) / 2;
        }
        else
        {
            // Horizontal mode splits the width into m_ColNum cells, and gapY holds the left margin
            // that centers the prefab in each cell. For example, width 600 with 3 columns and a
            // 160-wide prefab gives cells of 200 and a margin of 20.
            gapX = (float)targetWidth / m_ColNum;
            gapY = (gapX - prefabWidth) / 2;

            // The height is rows times (gap plus prefab height), with rows rounded up, so 7 items
            // in 3 columns give 3 rows. The container is then moved down by half that height.
            tempTargetContainer.sizeDelta = new Vector2(0, Mathf.CeilToInt((float)count / m_ColNum) * (m_HorizontalGap + prefabHeight));
            tempTargetContainer.anchoredPosition = new Vector2(0, -tempTargetContainer.rect.height / 2);
        }
        for (; i < count; ++i)
        {
            // 对名字进行处理
            m_ItemList[i].name = m_Prefab.name + i.ToString();
            RectTransform tempRectTransform = m_ItemList[i].GetComponent<RectTransform>();
            if (m_Vertical)
            {
                distanceRank = Mathf.FloorToInt(i / m_RowNum);
                distanceItem = i % m_RowNum;
                // Item i goes to column i / m_RowNum and row i % m_RowNum. X steps by item width
                // plus m_VerticalGap, and Y steps by the cell height plus the centering margin.
                Vector2 position = new Vector2(distanceRank * (m_VerticalGap + tempRectTransform.rect.width) + m_VerticalGap, distanceItem * gapY + gapX);
                tempRectTransform.localPosition = new Vector3(position.x, position.y, 0);
            }
            else
            {
                distanceRank = Mathf.FloorToInt(i / m_ColNum);
                distanceItem = i % m_ColNum;
                // Item i goes to row i / m_ColNum and column i % m_ColNum. With the numbers above,
                // item 4 lands at x = 200 + 20 = 220, and its row offset is negative so items
                // stack downward from the top.
                Vector2 position = new Vector2(distanceItem * gapX + gapY, -(distanceRank * (m_HorizontalGap + tempRectTransform.rect.height) + m_HorizontalGap));
                tempRectTransform.anchoredPosition = position;
            }
        }
    }

    public GameObject GetItemByIndex(int index)
    {
        return m_ItemList[index];
    }
    public int GetListLength()
    {
        return m_ItemList.Count;
    }
}
