/*
 * Task-flow variant of the pointer guide: it moves the panel's own task line objects instead of
 * copies, and three control names change its behaviour. Start clones only the guide marker, shows
 * or hides the lines and the mask, and hooks either a pointer-enter handler or a click to close.
 * Update eases the animation as in the simpler guide but hides the lines after a short run of
 * frames, and a timer repeats that hide. ReSet and RePoint close the guide and notify Lua; the
 * timer handle is static, so all instances share it.
 */
using Engine;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class RookieGuideTask : MonoBehaviour
{
    Button button = null;
    float speed = 4;

    GameObject guidCopy;
    GameObject inObj;
    GameObject outObj;

    GameObject vertical;
    GameObject cross;
    GameObject mask;

    Vector3 vectTo;

    Canvas m_kCanvas;

    /// <summary>
    /// Because this is static, the ClearTimer before each AddTimer cancels a hide timer left by any
    /// earlier instance, not just this one.
    /// </summary>
    private static int time = 0;

    bool flag, flagTime;
    bool m_bUpdate = false;

    /// <summary>
    /// Counts the frames seen by Update; this count is compared with the frame time to decide when
    /// to hide the lines.
    /// </summary>
    int count = 0;
    void Start()
    {
        count = 0;
        flag = true;
        flagTime = true;

        GameObject btn = this.gameObject;

        RectTransform uiroot = GameObject.Find("UGUIRootCanvas").transform as RectTransform;

        GameObject guidePrefab = null;
        GameObject verticalPrefab = null;
        GameObject crossPrefab = null;
        GameObject verticalModePrefab = null;
        GameObject crossModePrefab = null;

        RectTransform panelItem = uiroot.FindChild("UICanvas/UGUINewbiePanel") as RectTransform;
        PropsProxy panelProxy = panelItem.GetComponent<PropsProxy>();
        guidePrefab = panelProxy.GetGameObject("guide") as GameObject;
        verticalPrefab = panelProxy.GetGameObject("verticalTask") as GameObject;
        crossPrefab = panelProxy.GetGameObject("crossTask") as GameObject;
        verticalModePrefab = panelProxy.GetGameObject("vertical") as GameObject;
        crossModePrefab = panelProxy.GetGameObject("cross") as GameObject;
        mask = panelProxy.GetGameObject("mask") as GameObject;

        // These are the panel's objects themselves, not clones, so when the guide ends they are
        // hidden and moved rather than destroyed.
        vertical = verticalPrefab;
        cross = crossPrefab;

        guidCopy = GameObject.Instantiate(guidePrefab) as GameObject;
        guidCopy.name = "guide";
        guidCopy.SetParentExt(btn.transform);

        guidCopy.SetActiveExt(true);

        // For these two names the lines stay hidden and C2L_WINDOW_EVENT_CLOSE_WINDOW with 10100
        // is sent at once; otherwise the task lines and the mask are shown.
        if (this.gameObject.name == "UGUIFinger" || this.gameObject.name == "jineng2")
        {
            vertical.SetActiveExt(false);
            cross.SetActiveExt(false);
            // The plain vertical and cross objects are hidden in both branches.
            verticalModePrefab.SetActiveExt(false);
            crossModePrefab.SetActiveExt(false);
            GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, 10100);
        }
        else
        {
            vertical.SetActiveExt(true);
            cross.SetActiveExt(true);
            mask.SetActiveExt(true);
            verticalModePrefab.SetActiveExt(false);
            crossModePrefab.SetActiveExt(false);
        }

        guidCopy.transform.localPosition = btn.transform.localPosition;
        vertical.transform.localScale = new Vector3(1, 1, 1);
        cross.transform.localScale = new Vector3(1, 1, 1);

        // Both lines start from this fixed world point and slide toward vectTo in Update.
        vertical.transform.position = new Vector3(-8.9f, 5.0f, 0f);
            cross.transform.position = new Vector3(-8.9f, 5.0f, 0f);
        guidCopy.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        // For "UGUIFinger" the guide ends on pointer enter, which resumes TouchManager and calls
        // RePoint. Any other control closes through ReSet on click, and a Button is added if it
        // has none.
        if (this.gameObject.name == "UGUIFinger")
        {
            var handler = this.gameObject.AddComponent<UGUIEventHandler>();
            handler.onPointerEnter += (o, data) =>
            {
                Singleton<TouchManager>.Instance.Resume();

                RePoint();
            };
        }
        else
        {
            if (btn.GetComponent<Button>() != null)
                btn.GetComponent<Button>().onClick.AddListener(ReSet);
            else
            {
                button = btn.AddComponent<Button>();
                button.GetComponent<Button>().onClick.AddListener(ReSet);
            }
        }

        GameObject guidObj = btn.GetComponent<RectTransform>().FindChild("guide").gameObject;
        inObj = guidObj.GetComponent<RectTransform>().FindChild("in").gameObject;
        outObj = guidObj.GetComponent<RectTransform>().FindChild("out").gameObject;
        inObj.transform.localScale = new Vector3(1, 1, 1);
        outObj.transform.localScale = new Vector3(1, 1, 1);
        outObj.transform.localEulerAngles = new Vector3(0, 0, -180);

        Vector2 size = this.gameObject.GetComponent<RectTransform>().sizeDelta;
        // "ItemMain" always keeps the marker at its local origin. Other names use the anchor rule,
        // where a 200x80 control anchored at (0,1) gets (100, -40, 0).
        if (this.gameObject.name == "ItemMain")
            guidObj.transform.localPosition = new Vector3(0, 0, 0);
        else
        {
            if (this.gameObject.GetComponent<RectTransform>().anchorMin.x == 0)
                if (this.gameObject.GetComponent<RectTransform>().anchorMin.y == 1)
                    guidObj.transform.localPosition = new Vector3(size.x / 2, -size.y / 2, 0);
                else
                    guidObj.transform.localPosition = new Vector3(0, 0, 0);
            else
                guidObj.transform.localPosition = new Vector3(0, 0, 0);
        }


        vectTo = guidObj.transform.position;
        m_bUpdate = true;
    }

    void Update()
    {
        if (!m_bUpdate)
            return;
        if (flag == true)
        {
            vertical.transform.position = Vector3.Lerp(vertical.transform.position,
                new Vector3(vectTo.x, vertical.transform.position.y, vertical.transform.position.z), Time.deltaTime * speed);
            cross.transform.position = Vector3.Lerp(cross.transform.position,
                new Vector3(cross.transform.position.x, vectTo.y, cross.transform.position.z), Time.deltaTime * speed);
            inObj.transform.localScale = Vector3.Lerp(inObj.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), Time.deltaTime * speed);
            outObj.transform.localScale = Vector3.Lerp(outObj.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), Time.deltaTime * speed);
            outObj.transform.localEulerAngles = Vector3.Lerp(outObj.transform.localEulerAngles, new Vector3(0, 0, 0), Time.deltaTime * speed);
        }
        else
        {
            outObj.transform.localScale = Vector3.Lerp(outObj.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), Time.deltaTime);
        }

        // deltaTime is in seconds, so this compares the frame time in milliseconds with the frame
        // count. At about 60 fps that value is 16, so the branch runs once count passes 16, on
        // about the eighteenth call, and only once because flagTime is cleared.
        if ((int)(Time.deltaTime * 1000) < count && flagTime == true)
        {
            if (vertical.activeSelf)
            {
                vertical.SetActive(false);
                vertical.transform.position = new Vector3(-9.2f, 5.2f, 0f);
                GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, 10100);
            }
            if (cross.activeSelf)
            {
                cross.SetActive(false);
                cross.transform.position = new Vector3(-9.2f, 5.2f, 0f);
            }

            // Clearing flag here stops the easing at once. The timer callback then sets the ring
            // to 0.7, and its hide steps act only on a line that is active again by then.
            flag = false;
            flagTime = false;

            SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(time);
            time = SingletonMonoBehaviour<GlobalTimer>.GetInstance().AddTimer(1000, () =>
            {
                flag = false;
                outObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                if (vertical.activeSelf)
                {
                    vertical.SetActive(false);
                    vertical.transform.position = new Vector3(-9.2f, 5.2f, 0f);
                    GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, 10100);
                }
                if (cross.activeSelf)
                {
                    cross.SetActive(false);
                    cross.transform.position = new Vector3(-9.2f, 5.2f, 0f);
                }
            });

        }

        count++;
    }

    public void ReSet()
    {
        // button and guidCopy are set to null after they are destroyed, so a second pass through
        // here skips them.
        SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(time);
        Button btn = this.gameObject.GetComponent<Button>();
        btn.onClick.RemoveListener(ReSet);
        if (button != null)
        {
            button.Destroy();
            button = null;
        }

        if (guidCopy != null)
        {
            guidCopy.Destroy();
            guidCopy = null;
        }

        // The shared lines are only moved back and hidden, because they belong to the panel.
        cross.transform.position = new Vector3(-9.2f, 5.2f, 0f);
        vertical.transform.position = new Vector3(-9.2f, 5.2f, 0f);
        vertical.gameObject.SetActiveExt(false);
        cross.gameObject.SetActiveExt(false);
        if (this.gameObject.GetComponent<RookieGuideTask>() != null)
        {
            this.gameObject.GetComponent<RookieGuideTask>().Destroy();
        }
        Engine.GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_GUIDE_CLOSE);
    }

    public void RePoint()
    {
        // Acts only when this object has exactly three children; otherwise a pointer entry just
        // resumes touch and leaves the guide showing.
        if (this.gameObject.transform.childCount == 3)
        {
            SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(time);
            vertical.gameObject.SetActiveExt(false);
            cross.gameObject.SetActiveExt(false);

            guidCopy.Destroy();
            // Removes the UGUIEventHandler that Start added for the "UGUIFinger" path, together
            // with this component.
            this.gameObject.GetComponent<UGUIEventHandler>().Destroy();
            this.gameObject.GetComponent<RookieGuideTask>().Destroy();
            Engine.GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_GUIDE_CLOSE);
        }
    }
}
