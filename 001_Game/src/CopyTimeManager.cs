/*
 * Runs a pre-start countdown overlay. It waits until startTime seconds before the end of time,
 * shows one sprite per second counting down, then a final start sprite, and then removes the
 * overlay. Start loads the UGUICopyTimePanel bundle asynchronously, stores the timing and
 * registers with TickManager. OnTick moves through the phases using m_Record, isDownTime and isGo.
 * Stop unregisters the tick, hides the overlay and destroys the loaded object. m_GameObj and
 * m_Image are set only once the download callback has run.
 */
using Engine;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CopyTimeManager : Singleton<CopyTimeManager>,ITick
{
    private float m_Time = 0f;
    /// <summary>
    /// Seconds to wait before the countdown starts, equal to time minus startTime.
    /// </summary>
    private float m_Delay = 0f;
    private float m_Record = 0f;
    /// <summary>
    /// Remaining countdown number, decremented after each sprite is shown.
    /// </summary>
    private int m_StartTime = 0;
    private GameObject m_GameObj;
    private Image m_Image;
    private bool isDownTime = false;
    private bool isActive = false;
    private bool isGo = false;
    public void Init() 
    {

    }

    private void LoadResources(string uiPath)
    {
        string[] res = new string[] { uiPath };
        ResourceManager.DownLoadCallBack downLoadCallBack = delegate(System.Object resObj)
        {
            m_GameObj = ResourceManager.GetGameObject(uiPath);
            m_Image = m_GameObj.GetComponent<Image>();
            m_GameObj.transform.SetParentExt(GameTools.UICanvas.transform, false);
            m_GameObj.SetActiveExt(true);
        };
        ResourceManager.Instance.DownLoadBundles(res, downLoadCallBack);
    }

    public void OnTick(float dt)
    {
        m_Record += dt;
        // Waiting phase; on reaching m_Delay the accumulator is reset so the countdown steps are
        // measured from zero.
        if (!isDownTime && m_Record >= m_Delay)
        {
            m_Record = 0f;
            isDownTime = true;
        }
        if (!isDownTime)
            return;

        // Each step needs more than one second accumulated. Trace for Start(10, 3): after 7 s
        // isDownTime turns on, then the sprites for 3, 2 and 1 appear, then the start sprite with
        // isGo set, then Stop.
        if (m_Record > 1)
        {
            if (m_StartTime <= 0 && isGo)
            {
                Stop();
            }
            else if (m_StartTime <= 0 && !isGo)
            {
                m_Record = 0f;
                isGo = true;
                SetNumberImage("kaishi");
            }
            else
            {
                // The sprite name is the prefix followed by the current count.
                SetNumberImage("kaishi" + m_StartTime);
                m_Record = 0f;
                m_StartTime--;
            }
        }   
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    private void SetNumberImage(string number)
    {
        SetAcitve(true);
        SpriteManager.Instance.SetImage(m_Image, number, true);
    }

    public void Start(float time, int startTime = 3)
    {
        LoadResources(URLConst.GetUI("UGUICopyTimePanel"));
        // isActive starts false, so this call returns early and does not touch m_Image, which is
        // unset until the download finishes.
        SetAcitve(false);
        m_Time = time;
        m_StartTime = startTime;
        m_Delay = (m_Time - m_StartTime);
        TickManager.Instance.AddTick(this);
    }

    private void SetAcitve(bool b)
    {
        // Skips a repeat of the current state, so the colour and activation are only touched on a
        // change.
        if(isActive == b)
            return;
        if (b == true)
            m_Image.color = new Color(255f, 255f, 255f, 255f);
        else
            m_Image.color = new Color(255f, 255f, 255f, 0f);
        isActive = b;
        m_GameObj.SetActiveExt(b);
    }

    public void Stop()
    {
        TickManager.Instance.RemoveTick(this);
        isDownTime = false;
        m_Record = 0f;
        SetAcitve(false);
        isActive = false;
        isGo = false;
        Clear();
    }

    private void Clear()
    {
        // Destroys the loaded panel so the next Start loads a new one.
        if (m_GameObj != null)
            GameObjectExt.Destroy(m_GameObj);
        m_GameObj = null;
        m_Image = null;
    }

    public void Destruct()
    {
        Stop();
    }
}
