/*
 * Keeps a button disabled and greyed while a countdown runs, shows the remaining seconds after its
 * label, and then re-enables it, calls a Lua callback and removes itself. The remaining time is
 * read every frame from MenuManager.SaveMenuTime by ButtonId and ButtonConstTime. Start must first
 * find the "Image" and "Text" children.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;

public class ButtonTime : MonoBehaviour
{
    public Text m_kTxtTime;

    private int m_iTimeCount;

    private Button m_kButton;

    private float m_fDeltaTimeCount;

    private string m_sBtnConetext;

    private Image m_kImage;

    private Material m_kTempMat;

    public int ButtonId { get { return m_ButtonId; } set { m_ButtonId = value; } }

    int m_ButtonId;
    /// <summary>
    /// Passed to MenuManager.SaveMenuTime as the countdown length; it is 10 unless set.
    /// </summary>
    int m_ButtonConstTime = 10;

    public int ButtonConstTime { get { return m_ButtonConstTime; } set { m_ButtonConstTime = value; } }
    public int TimeCount { get { return m_iTimeCount; } set { m_iTimeCount = value; } }

    private bool m_bOpenAgain;
    public LuaFunction OnCompete;
    void Start()
    {
        m_bOpenAgain = false;
        m_kButton = gameObject.GetComponent<Button>();
        m_kImage = gameObject.transform.FindChild("Image").GetComponent<Image>();
        m_kTxtTime = gameObject.transform.FindChild("Text").GetComponent<Text>();
    }

    private float m_fColorValue;
    void Update()
    {
        // Setting both ButtonId and ButtonConstTime to -1 stops all work in Update.
        if (m_ButtonId != -1 || m_ButtonConstTime != -1)
        {

            m_iTimeCount = (int)MenuManager.GetInstance().SaveMenuTime(m_ButtonId, ButtonConstTime, gameObject);
            m_fDeltaTimeCount += Time.deltaTime;
            // The button is interactable only on the first frame of a countdown, so this captures
            // the plain label once and disables the button; later frames keep that label.
            if (m_kButton.interactable)
            {
                m_sBtnConetext = m_kTxtTime.text;
                m_kTxtTime.text = m_sBtnConetext + " " + m_iTimeCount.ToString();
                m_fColorValue = 0;
                SetBtnColorState(false, m_fColorValue);
            }
            // Rewrites the label once per accumulated second; m_iTimeCount is read again from
            // MenuManager on the next frame.
            if (m_fDeltaTimeCount >= 1.0f && m_iTimeCount > 0)
            {
                m_iTimeCount--;
                m_kTxtTime.text = m_sBtnConetext + " " + m_iTimeCount.ToString();
                m_fDeltaTimeCount = 0;
            }
            else if (m_iTimeCount <= 0 && m_fColorValue == 0)
            {
                // Reached once the count is at 0 and m_fColorValue is still 0, which means the
                // finish step has not yet run, so it runs only once.
                m_kTxtTime.text = m_sBtnConetext;
                m_kButton.enabled = true;
                m_fDeltaTimeCount = 0;
                m_fColorValue = 1;
                SetBtnColorState(true, m_fColorValue);
                if (OnCompete != null) OnCompete.Call();
                // Reset to -1 so Update does nothing more before the component's destruction takes
                // effect.
                m_ButtonId = -1;
                ButtonConstTime = -1;
                ButtonTime kHudText2D = gameObject.GetComponent<ButtonTime>() as ButtonTime;
                GameObjectExt.Destroy(kHudText2D);

            }
        }
    }

    /// <summary>
    /// flag sets interactable, and value is the grayscale amount: 0 while counting, 1 when done.
    /// Only images using the one named shader get the grayscale value.
    /// </summary>
    private void SetBtnColorState(bool flag, float value)
    {
        if (m_kImage.material.shader.name == "PSD2UGUI/PSD2UGUI ETC")
        {
            // Copies the material once, so changing _grayScale affects this image and not others
            // that share the original material.
            if (m_kTempMat == null)
            {
                Material oldMat = m_kImage.material;
                m_kTempMat = new Material(oldMat);
                m_kImage.material = m_kTempMat;
            }
            m_kImage.material.SetFloat("_grayScale", value);
            m_kButton.interactable = flag;
        }
        else
        {
            m_kButton.interactable = flag;
        }
    }
    /// <summary>
    /// Redraws the label from the stored plain text, adding the count only while it is above zero.
    /// </summary>
    public void ShowBtnTime()
    {
        if (m_iTimeCount > 0)
        {
            m_kTxtTime.text = m_sBtnConetext + " " + m_iTimeCount.ToString();
        }
        else
        {
            m_kTxtTime.text = m_sBtnConetext;
        }
    }
}
