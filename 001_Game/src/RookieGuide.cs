/*
 * Runs a one-off pointer animation over the UI control it is attached to. Start clones a guide
 * marker and two line markers under the control, hooks the control's click or toggle to close the
 * guide, and records the point the lines move to. Update eases the lines onto that point while
 * shrinking and turning the marker's out ring; once the ring's angle drops under 10, a timer hides
 * the lines. ReSet or ReSetTg tears it all down and sends C2L_GUIDE_CLOSE to Lua.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine;

public class RookieGuide : MonoBehaviour
{
    /// <summary>
    /// Set only when Start has to add a Button itself, so ReSet knows to destroy that Button again.
    /// </summary>
    Button button = null;
    float speed = 4;

    GameObject guidCopy;
    GameObject inObj;
    GameObject outObj;

    GameObject vertical;
    GameObject cross;

    Vector3 vectTo;

    Canvas m_kCanvas;

    int time;

    /// <summary>
    /// flag keeps the full animation running until the timer fires; flagTime makes sure that timer
    /// is started only once.
    /// </summary>
    bool flag, flagTime;

    /// <summary>
    /// Update does nothing until Start has created every object it moves.
    /// </summary>
    bool m_bUpdate = false;
    void Start()
    {
        flag = true;
        flagTime = true;

        GameObject btn = this.gameObject;

        RectTransform uiroot = GameObject.Find("UGUIRootCanvas").transform as RectTransform;

        GameObject guidePrefab = null;
        GameObject verticalPrefab = null;
        GameObject crossPrefab = null;

        RectTransform panelItem = uiroot.FindChild("UICanvas/UGUINewbiePanel") as RectTransform;
        PropsProxy panelProxy = panelItem.GetComponent<PropsProxy>();
        guidePrefab = panelProxy.GetGameObject("guide") as GameObject;
        verticalPrefab = panelProxy.GetGameObject("vertical") as GameObject;
        crossPrefab = panelProxy.GetGameObject("cross") as GameObject;

        vertical = GameObject.Instantiate(verticalPrefab) as GameObject;
        cross = GameObject.Instantiate(crossPrefab) as GameObject;
        vertical.SetParentExt(btn.transform);
        cross.SetParentExt(btn.transform);

        // It is named "guide" so that the FindChild("guide") lookup further down finds this copy
        // under the control.
        guidCopy = GameObject.Instantiate(guidePrefab) as GameObject;
        guidCopy.name = "guide";
        guidCopy.SetParentExt(btn.transform);

        vertical.SetActiveExt(true);
        cross.SetActiveExt(true);
        guidCopy.SetActiveExt(true);

        guidCopy.transform.localPosition = btn.transform.localPosition;
        vertical.transform.localScale = new Vector3(1, 1, 1);
        cross.transform.localScale = new Vector3(1, 1, 1);

        vertical.transform.position = verticalPrefab.transform.position;
        cross.transform.position = crossPrefab.transform.position;
        guidCopy.transform.localScale = new Vector3(1, 1, 1);

        // A Button gets ReSet and a KToggle gets ReSetTg; with neither, a Button is added so that
        // a click still ends the guide.
        if (btn.GetComponent<Button>() != null)
            btn.GetComponent<Button>().onClick.AddListener(ReSet);
        else if (btn.GetComponent<Game.UI.UIComponent.KToggle>() != null)
        {
            var t = btn.GetComponent<Game.UI.UIComponent.KToggle>();
            t.onValueChanged.AddListener(ReSetTg);
        }

        else
        {
            button = btn.AddComponent<Button>();
            button.GetComponent<Button>().onClick.AddListener(ReSet);
        }

        GameObject guidObj = btn.GetComponent<RectTransform>().FindChild("guide").gameObject;
        inObj = guidObj.GetComponent<RectTransform>().FindChild("in").gameObject;
        outObj = guidObj.GetComponent<RectTransform>().FindChild("out").gameObject;
        inObj.transform.localScale = new Vector3(1, 1, 1);
        outObj.transform.localScale = new Vector3(1, 1, 1);
        outObj.transform.localEulerAngles = new Vector3(0, 0, -180);

        Vector2 size = this.gameObject.GetComponent<RectTransform>().sizeDelta;
        // The marker is offset by half the control's size only when anchorMin is (0,1); for
        // example, a 200x80 control puts it at (100, -40, 0). Any other anchor leaves it at the
        // local origin.
        if (this.gameObject.GetComponent<RectTransform>().anchorMin.x == 0)
            if (this.gameObject.GetComponent<RectTransform>().anchorMin.y == 1)
                guidObj.transform.localPosition = new Vector3(size.x / 2, -size.y / 2, 0);
            else
                guidObj.transform.localPosition = new Vector3(0, 0, 0);
        else
            guidObj.transform.localPosition = new Vector3(0, 0, 0);

        // World position: the vertical line slides to its x and the cross line slides to its y.
        vectTo = guidObj.transform.position;
        m_bUpdate = true;
    }

    void Update()
    {
        if (!m_bUpdate)
            return;
        if (flag == true)
        {
            // Lerping from the current value with factor deltaTime*speed closes a fixed share of
            // the remaining gap each frame. At 0.016 s that is 0.016 x 4 = 0.064, about 6 percent,
            // so the motion eases out and never quite arrives.
            vertical.transform.position = Vector3.Lerp(vertical.transform.position,
                new Vector3(vectTo.x, vertical.transform.position.y, vertical.transform.position.z), Time.deltaTime * speed);
            cross.transform.position = Vector3.Lerp(cross.transform.position,
                new Vector3(cross.transform.position.x, vectTo.y, cross.transform.position.z), Time.deltaTime * speed);
            inObj.transform.localScale = Vector3.Lerp(inObj.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), Time.deltaTime * speed);
            outObj.transform.localScale = Vector3.Lerp(outObj.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), Time.deltaTime * speed);
            // localEulerAngles reads back in 0..360, so the -180 set in Start comes back as 180,
            // and this turns it down toward 0.
            outObj.transform.localEulerAngles = Vector3.Lerp(outObj.transform.localEulerAngles, new Vector3(0, 0, 0), Time.deltaTime * speed);
        }
        else
        {
            outObj.transform.localScale = Vector3.Lerp(outObj.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), Time.deltaTime);
        }

        // Fires once, when the out ring is within 10 degrees of zero; the timer callback stops the
        // full animation, sets the ring to 0.6 and hides both lines.
        if (outObj.transform.localEulerAngles.z < 10 && flagTime == true)
        {
            flagTime = false;
            time = SingletonMonoBehaviour<GlobalTimer>.GetInstance().AddTimer(500, () =>
            {
                flag = false;
                outObj.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
                if (vertical.activeSelf)
                {
                    vertical.SetActive(false);
                }
                if (cross.activeSelf)
                    cross.SetActive(false);
            });
        }
    }

    public void ReSet()
    {
        // Clears the pending hide timer before the objects its callback uses are destroyed below.
        SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(time);
        Button btn = this.gameObject.GetComponent<Button>();
        // A Button that was already on the control only loses this listener; a Button added by
        // Start is destroyed as well.
        btn.onClick.RemoveListener(ReSet);
        if (button != null)
        {
            button.Destroy();
        }

        guidCopy.Destroy();
        vertical.gameObject.SetActiveExt(false);
        cross.gameObject.SetActiveExt(false);
        vertical.Destroy();
        cross.Destroy();

        this.gameObject.GetComponent<RookieGuide>().Destroy();
        Engine.GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_GUIDE_CLOSE);
    }

    public void ReSetTg(bool bo)
    {
        SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(time);
        GameObject btn = this.gameObject;
        Game.UI.UIComponent.KToggle tg = btn.GetComponent<Game.UI.UIComponent.KToggle>();

        tg.onValueChanged.RemoveListener(ReSetTg);

        guidCopy.Destroy();

        vertical.gameObject.SetActiveExt(false);
        cross.gameObject.SetActiveExt(false);
        vertical.Destroy();
        cross.Destroy();

        this.gameObject.GetComponent<RookieGuide>().Destroy();
        Engine.GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_GUIDE_CLOSE);
    }
}
