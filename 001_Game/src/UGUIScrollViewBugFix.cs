/*
 * At Start, fetches the CanvasRenderer and ScrollRect on the same object and registers bugFix as a
 * listener for the scroll rect's value changes.
 */
using UnityEngine;

/// <summary>
/// ScrollView弹回遮罩处理方法：
/// 给ScrollView的child增加<seealso cref="CanvasRenderer"/>组件后实验成功。
/// </summary>
public class UGUIScrollViewBugFix : MonoBehaviour
{
    private CanvasRenderer m_canvasRenderer;
    private UnityEngine.UI.ScrollRect m_scrollRect;
    void Start()
    {
        m_canvasRenderer = this.GetComponent<CanvasRenderer>();
        m_scrollRect = this.GetComponent<UnityEngine.UI.ScrollRect>();
        m_scrollRect.onValueChanged.AddListener(bugFix);
    }
    void Update()
    { }
    void bugFix(Vector2 vec2)
    {
    }
}
