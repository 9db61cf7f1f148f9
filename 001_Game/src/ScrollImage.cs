/*
 * Animates a number of up to six digits rolling from an old value to a new one, each digit cell
 * holding three stacked Image children named "1" to "3". InitScrollImage must run first: it builds
 * per-cell lookup tables from grid objects keyed 1–6 and subscribes OnUpdate to GlobalTimer's
 * update event. Play queues a value change, keeping only the newest pending one; OnUpdate starts
 * it when idle with a DOTween scale pulse on the power object, whose callback splits both values
 * into digits and resets the cells. While m_Pause is set, OnUpdate starts one image scroll every
 * 0.2 seconds, cell by cell, until the last cell's completion snaps to the final value with
 * SetNum.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
// 数字从小到大滚动

public class ScrollImage
{
    private GameObject m_kScrollImageObj;
    private GameObject m_parentObj;
    private GameObject m_PowerObj;

    /// <summary>
    /// Outer key is the digit cell 1–6, inner key the image 1–3 within that cell.
    /// </summary>
    private Dictionary<int, Dictionary<int, RectTransform>> m_dicItem;
    private Dictionary<int, Dictionary<int, Image>> m_dicImage;
    private Dictionary<int, Dictionary<int, int>> m_dicNum;
    /// <summary>
    /// Per cell and image, counts scroll callbacks; only image 3's count is compared against loop
    /// to decide when the destination digit appears.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> m_dicCount;
    private Dictionary<int, GameObject> m_dicGridItem;
    /// <summary>
    /// Digit position to digit, where position 1 is the ones place, as produced by ConvertNum.
    /// </summary>
    private Dictionary<int, int> m_srcNum;
    private Dictionary<int, int> m_destNum;
    private Dictionary<int, float> m_dicPos;

    /// <summary>
    /// Holds at most one pending change, because Play discards the older entry.
    /// </summary>
    private Queue<ScrollNumData> m_numQueue = new Queue<ScrollNumData>();
    /// <summary>
    /// Next image (1–3) to start in the current cell; 4 means all three have started.
    /// </summary>
    private int index;
    /// <summary>
    /// Digit cell currently being animated, starting at 1 (the ones place).
    /// </summary>
    private int diffIndex;
    private string m_srcStr;
    /// <summary>
    /// Set by the pulse callback while a roll is in progress; cleared when a cell at or beyond the
    /// new value's digit count finishes an image.
    /// </summary>
    private bool m_Pause;
    private float m_fTimeSinceBeginIndex;
    /// <summary>
    /// Loop count given to each scroll sequence; with 1, each image scrolls once.
    /// </summary>
    private int loop;
    /// <summary>
    /// True when idle, letting OnUpdate take the next queued change.
    /// </summary>
    private bool m_allOver;

    private int m_lastTargetNum;

    public ScrollImage()
    {

    }

    /// <summary>
    /// dicGridItem must contain keys 1 to 6, each object having children "1", "2" and "3", and
    /// parentObj needs an "UpImage" child; otherwise the lookups below throw.
    /// </summary>
    public void InitScrollImage(Dictionary<int, GameObject> dicGridItem, GameObject parentObj, GameObject PowerObj)
    {
        m_dicGridItem = dicGridItem;

        m_parentObj = parentObj;

        m_PowerObj = PowerObj;

        m_parentObj.SetActiveExt(true);

        index = 1;

        diffIndex = 1;

        m_fTimeSinceBeginIndex = 0;

        m_Pause = false;

        loop = 1;

        m_allOver = true;

        m_dicItem = new Dictionary<int, Dictionary<int, RectTransform>>();

        m_dicImage = new Dictionary<int, Dictionary<int, Image>>();

        m_dicNum = new Dictionary<int, Dictionary<int, int>>();

        m_dicCount = new Dictionary<int, Dictionary<int, int>>();

        m_srcNum = new Dictionary<int, int>();
        m_destNum = new Dictionary<int, int>();

        m_dicPos = new Dictionary<int, float>();

        SpriteManager.GetInstance().SetImage(m_parentObj.transform.FindChild("UpImage").GetComponent<Image>(), "zhanli");

        for (int i = 1; i <= 6; i++)
        {
            m_dicItem[i] = new Dictionary<int, RectTransform>();
            m_dicImage[i] = new Dictionary<int, Image>();
            m_dicNum[i] = new Dictionary<int, int>();
            m_dicCount[i] = new Dictionary<int, int>();

            SetScrollImageLayer(i, i);
        }


        GlobalTimer.GetInstance().update += OnUpdate;
    }

    // 为图层赋值
    public void SetScrollImageLayer(int GridItemIndex, int numIndex)
    {

        m_kScrollImageObj = m_dicGridItem[GridItemIndex];
        GameObject go;

        for (int i = 1; i <= 3; i++)
        {
            go = m_kScrollImageObj.transform.FindChild(i.ToString()).gameObject;
            RectTransform newItem = go.transform as RectTransform;
            m_dicItem[GridItemIndex].Add(i, newItem);

            m_dicImage[GridItemIndex].Add(i, go.GetComponent<Image>());

            m_dicCount[GridItemIndex][i] = 0;
        }

    }

    // 计算目标的数
    private void ConvertNum(int srcNum, Dictionary<int, int> dicNum, int numCount)
    {

        int num = srcNum;
        string str = num.ToString();
        for (int index = 1; index <= str.Length; index++)
        {
            int num_bit = srcNum % 10;
            dicNum[index] = num_bit;
            srcNum = srcNum / 10;
        }

        for (int index = str.Length + 1; index <= numCount; index++)
        {
            dicNum[index] = 0;
        }

    }

    private void OnUpdate(float dt)
    {
        if (m_Pause)
        {
            m_fTimeSinceBeginIndex += dt;

            // After all three images of a cell have started, moves to the next cell, up to
            // m_srcNum.Count cells.
            if (diffIndex < m_srcNum.Count && index == 4)
            {
                diffIndex += 1;
                index = 1;
            }

            // Images start 0.2 s apart, so a four-digit roll starts its 12 images over roughly 2.4
            // s.
            if (index <= 3 && m_fTimeSinceBeginIndex > 0.2f)
            {
                m_dicItem[diffIndex][index].gameObject.SetActiveExt(true);
                Scroll(diffIndex, index);
                index += 1;
                m_fTimeSinceBeginIndex = 0;
            }
        }

        if (m_allOver)
        {
            if (m_numQueue.Count > 0)
            {
                // Cleared at once so the pulse is started only once, even though m_Pause is set
                // later by the callback.
                m_allOver = false;

                TweenCallback call = () =>
                {

                    m_fTimeSinceBeginIndex = 0;
                    diffIndex = 1;
                    index = 1;

                    m_Pause = true;

                    m_destNum.Clear();
                    m_srcNum.Clear();

                    ScrollNumData SN = m_numQueue.Dequeue();
                    m_lastTargetNum = SN.newValue;
                    // The new value sets the digit count and the old value is padded to it; e.g.
                    // 99 → 1200 gives dest {1:0,2:0,3:2,4:1} and src {1:9,2:9,3:0,4:0}.
                    ConvertNum(SN.newValue, m_destNum, SN.newValue.ToString().Length);
                    ConvertNum(SN.oldValue, m_srcNum, m_destNum.Count);


                    for (int gridItemIndex = 1; gridItemIndex <= 6; gridItemIndex++)
                    {
                        for (int imgIndex = 1; imgIndex <= 3; imgIndex++)
                        {
                            m_dicCount[gridItemIndex][imgIndex] = 0;
                            m_dicItem[gridItemIndex][imgIndex].anchoredPosition = new Vector2(0, -45);
                            // Every image is first given a random digit sprite and hidden; then
                            // image 1 of each cell covered by m_srcNum shows the old digit.
                            SpriteManager.Instance.SetImage(m_dicImage[gridItemIndex][imgIndex], "zhanlishuzi" + UnityEngine.Random.Range(0, 9));
                            m_dicItem[gridItemIndex][imgIndex].gameObject.SetActiveExt(false);


                            // 只显示第一个
                            if (imgIndex == 1 && gridItemIndex <= m_srcNum.Count)
                            {
                                SpriteManager.Instance.SetImage(m_dicImage[gridItemIndex][imgIndex], "zhanlishuzi" + m_srcNum[gridItemIndex]);
                                m_dicItem[gridItemIndex][imgIndex].gameObject.SetActiveExt(true);
                            }
                        }

                        // Cells beyond the new value's digit count are hidden for this roll.
                        if (gridItemIndex <= m_destNum.Count)
                        {
                            // 显示格子
                            m_dicGridItem[gridItemIndex].SetActiveExt(true);
                        }
                        else
                        {
                            // 隐藏格子
                            m_dicGridItem[gridItemIndex].SetActiveExt(false);
                        }
                    }
                };

                TweenCallback call1 = call;

                // Pulse: scale to 3 over 0.2 s, down to 0.5 over 0.2 s, back to 1 over 0.1 s, then
                // the callback that resets the digits, about half a second after the change was
                // taken.
                Sequence sequence = DOTween.Sequence();
                Tween tween = m_PowerObj.transform.DOScale(new Vector3(3f, 3f, 3f),0.2f).SetUpdate(true);
                sequence.Append(tween);
                sequence.AppendInterval(0.0001f);
                tween = m_PowerObj.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.2f).SetUpdate(true);
                sequence.Append(tween);
                tween = m_PowerObj.transform.DOScale(new Vector3(1f,1f,1f),0.1f).SetUpdate(true);
                sequence.Append(tween);
                sequence.AppendCallback(call1);
                sequence.AppendInterval(0.1f);

                sequence.SetUpdate(true);
                sequence.Play();

            }
        }




    }

    /// <summary>
    /// Moves the image up 45 over 0.3 s, runs the callback that drops it to y = -90 and swaps its
    /// sprite, then moves it to -45 over 0.3 s, repeated loop times.
    /// </summary>
    private void Scroll(int GridItemIndex, int tempIndex)
    {
        TweenCallback callback = () =>
        {

            m_dicCount[GridItemIndex][tempIndex]++;
            m_dicItem[GridItemIndex][tempIndex].anchoredPosition = new Vector2(m_dicItem[GridItemIndex][tempIndex].anchoredPosition.x, 2 * (-45));

            // With loop 1, images 1 and 2 hit their callbacks before image 3's count is raised, so
            // they show random digits; image 3's own callback raises its count to 1 and then shows
            // the destination digit.
            if (m_dicCount[GridItemIndex][3] >= loop)
            {
                m_dicCount[GridItemIndex][3]++;
                SpriteManager.Instance.SetImage(m_dicImage[GridItemIndex][tempIndex], "zhanlishuzi" + m_destNum[GridItemIndex]);

            }
            else if (m_dicCount[GridItemIndex][3] <= loop)
            {

                int randNum = UnityEngine.Random.Range(0, 9);
                SpriteManager.Instance.SetImage(m_dicImage[GridItemIndex][tempIndex], "zhanlishuzi" + randNum);
            }

        };


        Sequence mySequence = DOTween.Sequence();
        Tween myTween = m_dicItem[GridItemIndex][tempIndex].DOLocalMoveY(m_dicItem[GridItemIndex][tempIndex].anchoredPosition.y + 45, 0.3f).SetEase(Ease.Linear).SetUpdate(true);
        mySequence.Append(myTween);
        mySequence.AppendCallback(callback);
        mySequence.AppendInterval(0.01f);
        Tween myTween1 = m_dicItem[GridItemIndex][tempIndex].DOLocalMoveY(-45, 0.3f).SetEase(Ease.Linear).SetUpdate(true);
        mySequence.Append(myTween1);

        mySequence.SetUpdate(true);
        mySequence.SetLoops(loop);
        // Images 1 and 2 are hidden when done while image 3 stays showing its digit; the last
        // cell's third image ends the roll and redraws the final value.
        mySequence.OnComplete(() =>
        {
            if (tempIndex < 3)
            {
                m_dicItem[GridItemIndex][tempIndex].gameObject.SetActiveExt(false);
            }

            if (GridItemIndex >= m_destNum.Count)
            {
                m_Pause = false;

            }
            if (GridItemIndex >= m_destNum.Count && tempIndex >= 3)
            {
                m_allOver = true;
                SetNum(m_lastTargetNum);
            }


        });


        mySequence.Play();





    }

    /// <summary>
    /// Replaces any change still waiting in the queue, so rapid calls play only the latest; a roll
    /// already running is unaffected.
    /// </summary>
    public void Play(int srcNum, int destNum)
    {
        ScrollNumData SN;
        SN.oldValue = srcNum;
        SN.newValue = destNum;

        if (m_numQueue.Count > 0)
        {
            m_numQueue.Dequeue();
        }

        m_numQueue.Enqueue(SN);

    }

    /// <summary>
    /// Redraws every cell at once with no animation, showing image 1 of each needed cell with its
    /// digit; InitScrollImage must have created m_destNum first.
    /// </summary>
    public void SetNum(int destNum)
    {
        m_destNum.Clear();
        ConvertNum(destNum, m_destNum, destNum.ToString().Length);

        for (int gridItemIndex = 1; gridItemIndex <= 6; gridItemIndex++)
        {
            for (int imgIndex = 1; imgIndex <= 3; imgIndex++)
            {

                m_dicItem[gridItemIndex][imgIndex].anchoredPosition = new Vector2(0, -45);
                m_dicItem[gridItemIndex][imgIndex].gameObject.SetActiveExt(false);

                // 只显示第一个
                if (imgIndex == 1 && gridItemIndex <= m_destNum.Count)
                {
                    SpriteManager.Instance.SetImage(m_dicImage[gridItemIndex][imgIndex], "zhanlishuzi" + m_destNum[gridItemIndex]);
                    m_dicItem[gridItemIndex][imgIndex].gameObject.SetActiveExt(true);
                }
            }

            if (gridItemIndex <= m_destNum.Count)
            {
                // 显示格子
                m_dicGridItem[gridItemIndex].gameObject.SetActiveExt(true);
            }
            else
            {
                // 隐藏格子
                m_dicGridItem[gridItemIndex].gameObject.SetActiveExt(false);
            }
        }

    }

    public delegate void ALERT_CALLBACK(object param = null);
}
