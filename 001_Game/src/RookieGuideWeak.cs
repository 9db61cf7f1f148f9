/*
 * Attaches a guide marker to the UI element this component sits on, slides two bars from the
 * newbie panel toward it, and tears itself down when the element is clicked or toggled. Start
 * removes any earlier instance recorded in the static objCur, reads its objects from the panel's
 * PropsProxy, reparents one shared guide clone under this object and hooks ReSet or ReSetTg to the
 * element. Update eases bars and rings each frame once Start has finished, and schedules a
 * GlobalTimer callback that parks and hides the bars. ReSet and ReSetTg cancel that timer, destroy
 * the clone and this component, and notify Lua.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.UI.UIComponent;
using Engine;
 

public class RookieGuideWeak : MonoBehaviour
{
    /// <summary>
    /// Multiplies deltaTime to form the Lerp factor: at 60 fps, 6 × (1/60) = 0.1, so each frame
    /// covers about 10% of the remaining distance.
    /// </summary>
    private float speed = 6f;

    private GameObject inObj = null;
    private GameObject outObj = null;
    /// <summary>
    /// Shared panel objects; Update moves vertical only along x and cross only along y, so together
    /// they meet at vectTo.
    /// </summary>
    private GameObject vertical = null;
    private GameObject cross = null;

    /// <summary>
    /// World position of the marker, captured at the end of Start, used as the target for both
    /// bars.
    /// </summary>
    private Vector3 vectTo;
    /// <summary>
    /// Set only when Start had to add a Button because the element had neither Button nor KToggle;
    /// ReSet destroys it.
    /// </summary>
    private Button button = null;

    private Canvas m_kCanvas = null;
    /// <summary>
    /// Static so any instance can clear a timer scheduled by an earlier one; 0 means no timer has
    /// been scheduled yet.
    /// </summary>
    static private int time = 0;
    /// <summary>
    /// True while the converging animation runs; the timer callback clears it, after which only the
    /// outer ring keeps easing.
    /// </summary>
    private bool flag;
    /// <summary>
    /// Lets Update schedule the timer once per instance.
    /// </summary>
    private bool flagTime;
    /// <summary>
    /// Keeps Update idle until Start has resolved every object it touches.
    /// </summary>
    private bool m_bUpdate = false;
    /// <summary>
    /// A single clone of the panel's "guide" template shared by all instances; it is moved to each
    /// new element and destroyed and nulled on reset so the next Start clones afresh.
    /// </summary>
    private static GameObject guidCopy = null;
    private GameObject mask = null;
    private static GameObject objCur = null;
    void Start()
    {
        // An earlier instance is replaced only when it sits on an object with a different name;
        // two objects sharing a name are treated as the same element.
        if (objCur != null && objCur.name != gameObject.name)
        {
            RookieGuideWeak old = objCur.GetComponent<RookieGuideWeak>();
            if (old != null)
            {
                // The old listeners are removed before the old component is destroyed, so a later
                // click on the old element no longer reaches it.
                Button oldBut = objCur.GetComponent<Button>();
                if (oldBut != null)
                    oldBut.onClick.RemoveListener(old.ReSet);
                KToggle oldTog = objCur.GetComponent<KToggle>();
                if (oldTog != null)
                    oldTog.onValueChanged.RemoveListener(old.ReSetTg);
                if (old.button != null)
                {
                    GameObjectExt.Destroy(old.button);
                    old.button = null;
                }
                GameObjectExt.Destroy(old);
            }
        }

        flag = true;
        flagTime = true;
        GameObject temp = gameObject;
        objCur = temp;
        // Requires UGUIRootCanvas with a UICanvas/UGUINewbiePanel child carrying a PropsProxy;
        // otherwise the following lookups throw.
        RectTransform RectTran = GameObject.Find("UGUIRootCanvas").transform as RectTransform;

        GameObject guide = null;
        GameObject Verticaltem = null;
        GameObject Crosstem = null;
        GameObject verticalTask = null;
        GameObject crossTask = null;

        RectTransform gameParent = RectTran.FindChild("UICanvas/UGUINewbiePanel") as RectTransform;
        PropsProxy PP = gameParent.GetComponent<PropsProxy>();
        
        guide = PP.GetGameObject("guide");
        mask = PP.GetGameObject("mask");
        Verticaltem = PP.GetGameObject("vertical");
        Crosstem = PP.GetGameObject("cross");
        verticalTask = PP.GetGameObject("verticalTask");
        crossTask = PP.GetGameObject("crossTask");
        vertical = Verticaltem;
        cross = Crosstem;
        // An existing clone is reused and reparented below, not cloned again.
        if (guidCopy == null)
        {
            guidCopy = GameObjectExt.Instantiate(guide) as GameObject;
            guidCopy.name = "guide";
        }



        guidCopy.SetParentExt(temp.transform, false);
        guidCopy.SetParentExt(temp.transform, false);
        guidCopy.SetActiveExt(true);
        Verticaltem.SetActiveExt(true);
        Crosstem.SetActiveExt(true);
        verticalTask.SetActiveExt(false);
        crossTask.SetActiveExt(false);
        mask.SetActiveExt(true);

        

        guidCopy.transform.localPosition = temp.transform.localPosition;
        Verticaltem.transform.position = new Vector3(-8.9f, 5f, 0);
        Crosstem.transform.position = new Vector3(-8.9f, 5f, 0);
        guidCopy.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        // A Button is preferred over a KToggle; each handler removes itself when it runs.
        if (temp.GetComponent<Button>() != null)
            temp.GetComponent<Button>().onClick.AddListener(ReSet);
        else if (temp.GetComponent<KToggle>() != null)
        {
            Toggle tog = temp.GetComponent<KToggle>();

            tog.onValueChanged.AddListener(ReSetTg);
        }

        else
        {
            button = temp.AddComponent<Button>();
            button.GetComponent<Button>().onClick.AddListener(ReSet);
        }
        
        // The clone is found by name, which is why it was renamed "guide" after instantiation.
        GameObject rookieObj = base.gameObject.GetComponent<RectTransform>().FindChild("guide").gameObject;

        inObj = rookieObj.GetComponent<RectTransform>().FindChild("in").gameObject;
        outObj = rookieObj.GetComponent<RectTransform>().FindChild("out").gameObject;
        // Rings restart at scale 1 and the outer ring at -180° so Update's easing toward 0.5 and
        // 0° begins from the same state every time.
        inObj.transform.localScale = new Vector3(1, 1, 1);
        outObj.transform.localScale = new Vector3(1, 1, 1);
        outObj.transform.localEulerAngles = new Vector3(0, 0, 180 - 360);


        Vector2 sizeOfHitBoxObj = gameObject.GetComponent<RectTransform>().sizeDelta;

        // For an element whose anchorMin is (0, 1) the marker is offset by half the sizeDelta
        // right and down, e.g. a 200×80 element gives (100, -40); any other anchoring uses the
        // local origin.
        if (gameObject.GetComponent<RectTransform>().anchorMin.x == 0)
        {
            if (gameObject.GetComponent<RectTransform>().anchorMin.y == 1)
            {
                rookieObj.transform.localPosition = new Vector3(sizeOfHitBoxObj.x / 2, -sizeOfHitBoxObj.y / 2, 0);
            }
            else
            {
                rookieObj.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        else
        {
            rookieObj.transform.localPosition = new Vector3(0, 0, 0);
        }


        vectTo = rookieObj.transform.position;

        m_bUpdate = true;

    }
    void Update()
    {
        if (!m_bUpdate)
        {
            return;
        }
        if (flag)
        {
            vertical.transform.position = Vector3.Lerp(vertical.transform.position, new Vector3(vectTo.x, vertical.transform.position.y, vertical.transform.position.z), Time.deltaTime * speed);
            cross.transform.position = Vector3.Lerp(cross.transform.position, new Vector3(cross.transform.position.x, vectTo.y, cross.transform.position.z), Time.deltaTime * speed);
            inObj.transform.localScale = Vector3.Lerp(inObj.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), Time.deltaTime * speed);
            outObj.transform.localScale = Vector3.Lerp(outObj.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), Time.deltaTime * speed);
            // localEulerAngles reads back in the 0–360 range, so the -180 set in Start returns as
            // 180 and decreases toward 0.
            outObj.transform.localEulerAngles = Vector3.Lerp(outObj.transform.localEulerAngles, new Vector3(0, 0, 0), Time.deltaTime * speed);

        }
        else
        {
            // Without the speed factor this easing runs about six times slower than the converging
            // phase.
            outObj.transform.localScale = Vector3.Lerp(outObj.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), Time.deltaTime);
        }

        // Once the outer ring has turned to within 10° of upright, the parking timer is armed;
        // flagTime keeps it from being re-armed.
        if (outObj.transform.localEulerAngles.z < 10)
        {
            if (flagTime)
            {
                flagTime = false;

                if (time != 0)
                {
                    SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(time);
                }
                time = SingletonMonoBehaviour<GlobalTimer>.GetInstance().AddTimer(1000, () =>
                {
                    flag = false;
                    outObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    vertical.transform.position = new Vector3(-9.2f, 5.2f, 0);
                    cross.transform.position = new Vector3(-9.2f, 5.2f, 0);
                    // The Lua window-close event is dispatched only when the vertical bar was
                    // still visible.
                    if (vertical.activeSelf)
                    {
                        vertical.SetActive(false);
                        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_WINDOW_EVENT_CLOSE_WINDOW, 10100);
                    }
                    if (cross.activeSelf)
                    {
                        cross.SetActive(false);
                    }
                });
            }
           
        }
    }

    /// <summary>
    /// Click handler. The timer is cleared first so its callback cannot run against this component
    /// after it is destroyed.
    /// </summary>
    public void ReSet()
    {
        SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(time);
        Button but = gameObject.GetComponent<Button>();
        but.onClick.RemoveListener(ReSet);
        if (button != null)
        {
            GameObjectExt.Destroy(button);
            button = null;
        }
        if (guidCopy != null)
        {
            GameObjectExt.Destroy(guidCopy);
            guidCopy = null;
        }
        // Bars are parked at the same position the timer callback uses.
        cross.transform.position = new Vector3(-9.2f, 5.2f, 0);
        vertical.transform.position = new Vector3(-9.2f, 5.2f, 0);
        vertical.gameObject.SetActiveExt(false);
        cross.gameObject.SetActiveExt(false);
        if (gameObject.GetComponent<RookieGuideWeak>() != null)
        {
            GameObjectExt.Destroy(gameObject.GetComponent<RookieGuideWeak>());
        }
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_GUIDE_CLOSE);
    }

    /// <summary>
    /// Toggle handler; runs on any value change, whatever bo holds, and unlike ReSet leaves the bar
    /// positions unchanged.
    /// </summary>
    public void ReSetTg(bool bo)
    {

        SingletonMonoBehaviour<GlobalTimer>.GetInstance().ClearTimer(time);
        GameObject temp = gameObject;

        Toggle tog1 = temp.GetComponent<KToggle>();

        tog1.onValueChanged.RemoveListener(ReSetTg);

        if (guidCopy != null)
        {
            GameObjectExt.Destroy(guidCopy);
            guidCopy = null;
        }

        vertical.gameObject.SetActiveExt(false);
        cross.gameObject.SetActiveExt(false);
        if (gameObject.GetComponent<RookieGuideWeak>() != null)
        {
            GameObjectExt.Destroy(gameObject.GetComponent<RookieGuideWeak>());
        }
        GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_GUIDE_CLOSE);
    }
}
