/*
 * Runs one shared on-screen progress bar that fills or drains over a set time and then hides
 * itself. Init must be called once with the bar's root object before ShowProgressBar or Break.
 * Init hooks UpdateFunc to the global timer, and UpdateFunc forwards each tick's delta to
 * whichever closure ShowProgressBar installed last. Starting a new bar replaces the running one,
 * and Break cancels it at once.
 */
using UnityEngine;

/// <summary>
/// 通用进度条
/// </summary>
public static class CommonProgressBar 
{

    public delegate void UPDATE_FUNC(float dt);                         // 更新

	private static GameObject	                                m_kRoot      = null;
	private static RectTransform                            	m_kRootTrans  = null;
	private static UnityEngine.UI.Slider                    	m_kSlider     = null;
	private static UnityEngine.UI.Text                      	m_txtTitle    = null;
	private static UnityEngine.UI.Image                     	m_imgSlider   = null;



    /// <summary>
    /// The only per-run state; null means no bar is running, so UpdateFunc does nothing.
    /// </summary>
    private static UPDATE_FUNC update_func = null;


    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="root"></param>
    public static void Init(GameObject root )
	{
        m_kRoot       = root;
        m_kRootTrans  = m_kRoot.GetComponent<RectTransform>();
        // The root must have children named "Slider" and "Text", and the slider must have a fill
        // rect with an Image.
        m_kSlider     = m_kRootTrans.FindChild("Slider").GetComponent<UnityEngine.UI.Slider>();
        m_imgSlider   = m_kSlider.fillRect.GetComponent<UnityEngine.UI.Image>();
        m_txtTitle    = m_kRootTrans.FindChild("Text").GetComponent<UnityEngine.UI.Text>();

        m_kRoot.SetActiveExt( false );
		GlobalTimer.Instance.update -= UpdateFunc;
		GlobalTimer.Instance.update += UpdateFunc;
    }

    /// <summary>
    /// 进度条 开始
    /// </summary>
    /// <param name="title"></param>
    /// <param name="time"></param>
    /// <param name="type"></param>
    public static void ShowProgressBar(string title, float time, PROGRESS_TYPE type)
    {
        m_txtTitle.text = title;
        // time must be positive. For example, time 2 gives a rate of 0.5 per second, so a 0.1 s
        // tick moves the slider by 0.05.
        float changingRate = 1.0f / time;

        // A type other than INCREASE or DECREASE leaves the slider where it was and moves it
        // upward.
        if (type == PROGRESS_TYPE.INCREASE)
        {
            m_kSlider.value = 0;
        }
        else if (type == PROGRESS_TYPE.DECREASE)
        {
            m_kSlider.value = 1;
            changingRate = -changingRate;
        }

        m_kRoot.SetActiveExt(true);

        // Captured by the closure below, so each call gets its own elapsed counter, starting at
        // zero.
        float lastTime = 0;
        update_func = delegate( float dt )
        {
            m_kSlider.value += dt * changingRate;

            lastTime += dt;
            // The bar hides only once the elapsed time exceeds time, so it may stay visible for
            // one extra tick after the slider reaches its end.
            if (lastTime > time)
            {
                m_kRoot.SetActiveExt( false );
                update_func = null;
            }
        };
    }

    /// <summary>
    /// 进度条 打断
    /// </summary>
    public static void Break()
    {
        update_func = null;
        m_kRoot.SetActiveExt( false );
    }

    private static void UpdateFunc( float dt )
    {
        if (update_func != null) update_func(dt);
    }
}
