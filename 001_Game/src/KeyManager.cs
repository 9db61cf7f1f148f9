/*
 * Turns W, A, S and D presses into simulated touches on the left on-screen joystick, sending them
 * to the same leftTouchCallBack a thumb would drive. Run hooks OnGUI to the scene's touch updater.
 * Each key event records a press time per key, ChangeKeysToType turns those times into a
 * direction, and WASDKeyStateChange emits Began, Moved or Ended touches. Nothing is sent while
 * leftTouchCallBack is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyManager
{
    public TouchManager.TouchCallBack leftTouchCallBack;

    /// <summary>
    /// Time each key went down, or 0 while it is up. Only these four keys are present, so
    /// ContainsKey filters out every other key.
    /// </summary>
    private Dictionary<KeyCode, float> KeyCodeTimer;

    Vector2 m_thumbCenter = new Vector2(100f, 100f);
    TouchExt m_kLeftTouch = null;
    bool m_isFirstDown = true;

    private bool m_isMoving;

    private static KeyManager instance;
    public static KeyManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new KeyManager();
            }
            return instance;
        }
    }

    public static KeyManager GetInstance()
    {
        return Instance;
    }
    public KeyManager()
    {
        m_kLeftTouch = new TouchExt();
        m_kLeftTouch.position = default(Vector2);

        KeyCodeTimer = new Dictionary<KeyCode, float>();
        KeyCodeTimer[KeyCode.W] = 0f;
        KeyCodeTimer[KeyCode.A] = 0f;
        KeyCodeTimer[KeyCode.S] = 0f;
        KeyCodeTimer[KeyCode.D] = 0f;
        
        // Replaces the 100,100 start value with the joystick's default position, scaled by screen
        // width.
        m_thumbCenter = MoveController.JOYSTICK_LEFT_DEFAULT_POSITION * (Screen.width / Engine.GameTools.DEFAULT_SCREEN_WIDTH);
    }

    public void Run(bool bRun = true)
    {
        // Keys are read in OnGUI, on the scene's touch updater as TouchManager uses it.
        GameObject kGO = SceneController.Instance.CurrentScene.TouchUpdater.gameObject;
        Updater updater = kGO.GetComponent<Updater>() ?? kGO.AddComponent<Updater>();
        // Removing before adding keeps OnGUI from being subscribed twice when Run is called again;
        // Run(false) only unsubscribes.
        updater.onGUI -= OnGUI;
        if (bRun)
            updater.onGUI += OnGUI;
    }

    private void OnGUI(float dt)
    {
        Event e = Event.current;

        if (leftTouchCallBack == null)
        {
            return;
        }

        if (e.type == EventType.KeyDown)
        {
            KeyDownHandle(e.keyCode);
        }
        else if (e.type == EventType.KeyUp)
        {
            KeyUpHandle(e.keyCode);
        }
    }



    private void KeyDownHandle(KeyCode keyCode)
    {
        if (KeyCodeTimer.ContainsKey(keyCode))
        {
            WASDKeyStateChange(keyCode, true);
        }
    }
    
    private void KeyUpHandle(KeyCode keyCode)
    {
        if (KeyCodeTimer.ContainsKey(keyCode))
        {
            WASDKeyStateChange(keyCode, false);
        }
    }

    private void WASDKeyStateChange(KeyCode keyCode, bool state)
    {
        KeyCodeTimer[keyCode] = (state == false) ? 0f : Time.time;



        int dirX, dirY;
        ChangeKeysToType(KeyCodeTimer, out dirX, out dirY);
        if (dirX != 0 || dirY != 0)
        {
            int INPUT_RADIUS = 20;
            // The first non-zero direction sends Began at the joystick center before the first
            // Moved.
            if (!m_isMoving)
            {
                FirstKeyDown();
            }

            m_kLeftTouch.phase = TouchPhase.Moved;
            // The touch lands 20 units from the center in the key direction. For example, W and D
            // give (center.x + 20, center.y + 20).
            m_kLeftTouch.position.x = m_thumbCenter.x + INPUT_RADIUS * dirX;
            m_kLeftTouch.position.y = m_thumbCenter.y + INPUT_RADIUS * dirY;
            leftTouchCallBack(m_kLeftTouch, null);
        }
        else
        {
            // Ended is sent once, when all keys are released or opposing keys cancel out.
            if (m_isMoving)
            {
                LastKeyUp();
            }
        }
    }

    private void FirstKeyDown()
    {
        m_isMoving = true;
        m_kLeftTouch.phase = TouchPhase.Began;
        m_kLeftTouch.position.x = m_thumbCenter.x;
        m_kLeftTouch.position.y = m_thumbCenter.y;
        leftTouchCallBack(m_kLeftTouch, null);
    }

    private void LastKeyUp()
    {
        m_isMoving = false;
        m_kLeftTouch.phase = TouchPhase.Ended;
        leftTouchCallBack(m_kLeftTouch, null);
    }

    /// <summary>
    /// Within each opposing pair, the key pressed more recently has the larger time and wins. For
    /// example, with A at 1.0 and D at 2.0, dx is 1; releasing D resets it to 0, so dx becomes -1.
    /// Equal times, such as both keys up, give 0. W counts as +y.
    /// </summary>
    private void ChangeKeysToType(Dictionary<KeyCode, float> keyMap, out int dx, out int dy)
    {
        dx = 0;
        dy = 0;


        float fw = keyMap[KeyCode.W];
        float fa = keyMap[KeyCode.A];
        float fs = keyMap[KeyCode.S];
        float fd = keyMap[KeyCode.D];

        if (fd > fa)
        {
            dx = 1;

            if (fs > fw)
            {
                dy = -1;
            }
            else if (fs < fw)
            {
                dy = 1;
            }
        }
        else if (fd < fa)
        {
            dx = -1;

            if (fs > fw)
            {
                dy = -1;
            }
            else if (fs < fw)
            {
                dy = 1;
            }
        }
        else
        {
            if (fs > fw)
            {
                dy = -1;
            }
            else if (fs < fw)
            {
                dy = 1;
            }
            else
            {
				dx = 0;
            }
        }
    }
}
