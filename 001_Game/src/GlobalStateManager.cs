/*
 * Pauses and resumes the game through Time.timeScale. It keeps two pause flags: the pause button
 * and blocking dialogs. The game stays paused while either flag is true, and setting either
 * property recomputes the state. It also forwards player-state changes to the camera manager and
 * reports whether the event system has a selected UI object.
 */
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Comment	: 游戏状态管理类
/// </summary>
public static class GlobalStateManager
{
	public static bool m_bBtnPausePressed	 = false;	// 是否点击的 暂停 按钮
	public static bool m_bIsAlertPause		 = false;	// 是否有界面阻塞

	public static GlobalState.PlayerState m_enumPlayerState;


    public static bool IsGamePause()
    {
        return Time.timeScale == 0;
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public static void Pause()
    {
        if (Time.timeScale != 0)
        {
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// 恢复
    /// </summary>
    public static void Resume()
	{
        // Only a full pause is undone; a slowed but non-zero time scale is left as it is.
        if (Time.timeScale == 0)
		{
            Time.timeScale = 1.0f;
		}
	}

    /// <summary>
    /// 设置暂停状态
    /// </summary>
    private static void SetPauseState()
    {
        if (m_bIsAlertPause || m_bBtnPausePressed)
        {
	        Pause();
        }
        else
        {
            Resume();
        }
    }




	/// <summary>
	/// 属性为
	/// True: 标记 暂停
	/// False:标记 取消暂停
	/// </summary>
	public static bool BtnPausePressed
	{
        get{ return m_bBtnPausePressed; }
		set
		{
            m_bBtnPausePressed = value;
            SetPauseState();
		}
	}

	/// <summary>
	/// IsAlertPause 属性
	/// </summary>
	public static bool IsAlertPause
	{
        get { return m_bIsAlertPause; }
		set
		{
            m_bIsAlertPause = value;
            SetPauseState();	
		}
	}



	/// <summary>
	/// 属性
	/// </summary>
	public static GlobalState.PlayerState PlayerState
	{
        get{ return m_enumPlayerState; }
        set 
        { 
            m_enumPlayerState = value;
            // The camera is told of every assignment, even when the value is unchanged.
            CameraManager.CameraMgr.Instance.SetPlayerState(value);
        }
	}

    /// <summary>
    /// 判断是否点击到UI了
    /// </summary>
    public static bool IsClickOnUI()
    {
        // Counts as a UI click whenever any object is selected, which can hold after the pointer
        // has left the UI.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            return true;
        }

        return false;
    }
}
