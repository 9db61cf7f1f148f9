/*
 * Pools the image digits, image roots and text boxes that the HUD shows, and runs repeating timers
 * for Lua and C# callbacks. InitImageText must run before anything else, because it builds the
 * three pools and both lookup maps. CreateNumber and CreateSingleFont get a TextRoot through
 * UGUIHUDManager.GetTextRoot, reuse the images that root already holds, fetch any more from the
 * image pool, set their sprites and size the layout. CreateText rents a TextObject. Each returned
 * GameObject is the key that Recycle later looks up in one of the two maps. LuaTimer subscribes to
 * GlobalTimer's lateUpdate and counts frame time until its interval has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using Game.UI;
using Game.UI.UIComponent;

/// <summary>
/// image text 包含Image数字 和文本框 背板处理
/// 创建时。 使用 CreateNumber 传入数值 和数值显示的格式 返回 最大的gameobject 在此之下有其他数字的gameobject
/// CreateText 传入文本显示的格式 返回带背板的gameobject 在此之下存有修改文本要用text组件
/// 回收时。 使用 Recycle 把使用除了创建时返回没get的gameobject其他的都不可以回收
/// </summary>
internal static class ImageText
{
    /// <summary>
    /// Shared pool of single-digit images; a root draws from it only when it holds fewer images
    /// than the value has digits.
    /// </summary>
    private static IzObjectPool<ImageTextComponent.ImageComponent> m_kImagePool;
    private static IzObjectPool<ImageTextComponent.TextRoot> m_kTextRoot;
    private static IzObjectPool<ImageTextComponent.TextObject> m_kTextObject;

    /// <summary>
    /// 连续使用池子 
    /// </summary>
    private static GameObject m_kPoolObjectRoot;
    /// <summary>
    /// Passed to the image and root pools as their InitData parameter, so idle elements are
    /// parented here.
    /// </summary>
    private static RectTransform m_kPoolObjectRootTrans;
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so the same root Target cannot be registered twice
    /// unless Recycle or ClearAllObjectMap has removed it first.
    /// </summary>
    private static Dictionary<GameObject, ImageTextComponent.TextRoot> m_kObjectTextMap;//键是根节点的各类text
    private static Dictionary<GameObject, ImageTextComponent.TextObject> m_kRentedTextObj;//这个是租赁出去的文本（因为文本没有类似imagenumber的管理操作 所以装一起）
    /// <summary>
    /// Only the first call has any effect, because of the null check; a later poolSize is ignored.
    /// Sizes use integer division: poolSize 24 gives 24 images, 8 roots and 3 text objects.
    /// </summary>
    public static void InitImageText(int poolSize)
    {
        if (m_kImagePool == null)
        {
            m_kPoolObjectRoot = GameObject.Find("ObjectPool");
                m_kPoolObjectRootTrans = m_kPoolObjectRoot.GetComponent<RectTransform>();


            // The template's RenderingAgent is set up before the text pool is built, so every
            // clone made by TextObject.InitData carries the HUD camera and boundary.
            GameObject textTemplate = m_kPoolObjectRootTrans.FindChild("TextObjectTemplate").gameObject;
            RenderingAgent textTemplate_RenderingAgent = textTemplate.GetComponentInChildren<RenderingAgent>();
            textTemplate_RenderingAgent.UICamera = CameraManager.UGUICameraMgr.Instance.HudCamera;
            textTemplate_RenderingAgent.Boundary = UGUIHUDManager.GetInstance().hudRootRectTrans;


            m_kImagePool = new IzObjectPool<ImageTextComponent.ImageComponent>(poolSize, m_kPoolObjectRootTrans);
            m_kTextRoot = new IzObjectPool<ImageTextComponent.TextRoot>(poolSize/3, m_kPoolObjectRootTrans);
            // The text pool gets the template itself; TextObject.InitData clones it and parents
            // each clone to the template's parent.
            m_kTextObject = new IzObjectPool<ImageTextComponent.TextObject>(poolSize/8, textTemplate);
            
            m_kObjectTextMap = new Dictionary<GameObject, ImageTextComponent.TextRoot>();
            m_kRentedTextObj = new Dictionary<GameObject, ImageTextComponent.TextObject>();

            // Deactivating the pool root hides every idle pooled element parented under it.
            m_kPoolObjectRoot.SetActiveExt(false);       
            textTemplate.Destroy();
        }
    }

    /// <summary>
    /// 创建数值图文
    /// </summary>
    /// <param name="value">数值</param>
    /// <param name="style">数字的字体风格 默认FONT_STYLE.RED_NUMBER</param>
    /// <returns>数值图文根节点 ：使用对象池中的对象 取用和放回此对象 只认这个根节点</returns>
    public static GameObject CreateNumber(int value , FONT_STYLE style = FONT_STYLE.RED_NUMBER)
    {
        LinkedList<ImageTextComponent.ImageComponent> word = new LinkedList<ImageTextComponent.ImageComponent>();
        float width = 0;//确定根节点的宽度
        int len = 0;
        // Digit count taken from the decimal string, for example 305 gives 3.
        int valueSize = value.ToString().Length;
        ImageTextComponent.TextRoot kTextRoot = UGUIHUDManager.GetInstance().GetTextRoot(m_kTextRoot, valueSize);
        // Number of images this root kept from an earlier use; these are reused before any are
        // fetched.
        int restNum = kTextRoot.listImageNumber.Count;
        GameObject movingTarget = kTextRoot.Target;

        movingTarget.ResetAll();
        RectTransform kRootTransform = kTextRoot.LayOutTrans; 
        m_kObjectTextMap.Add(movingTarget, kTextRoot);
        for (len = 0; len < valueSize; len++)
        {
            // Takes one decimal digit at a time: for 305, len 1 gives "0" and so digit 0.
            int digitalNum = int.Parse(value.ToString().Substring(len, 1));
            ImageTextComponent.ImageComponent kImageNumber; 
            //优先使用上一次使用过的资源
            if (restNum > len)
            {
                kImageNumber = kTextRoot.listImageNumber[len];
            }
            else
            {
                 kImageNumber = m_kImagePool.FetchObject();
            }

            // For example, digit 5 in RED_NUMBER becomes the sprite path "R_5".
            SpriteManager.Instance.SetImage(kImageNumber.Img, GetNumberFontPath(digitalNum, style));
            // Native size makes each digit's rect match its sprite, so the width sum below follows
            // the real glyph widths.
            kImageNumber.Img.SetNativeSize();

            width += kImageNumber.TargetTrans.rect.width;
            word.AddLast(kImageNumber);
        }
        // The layout is as wide as all digits together and as tall as the first digit. word.First
        // always exists, because a number has at least one digit.
        kRootTransform.sizeDelta = new Vector2(width, word.First.Value.TargetTrans.rect.height);
        kTextRoot.TargetTrans.sizeDelta = kRootTransform.sizeDelta;


        int count = 0;
        for (LinkedListNode<ImageTextComponent.ImageComponent> imageComponent = word.First; imageComponent != null; imageComponent = imageComponent.Next)
        {

            // Only images fetched from the pool in this call are parented under the layout and
            // added to the root's list; reused ones are already there.
            if (restNum <= count)
            {
                imageComponent.Value.SetParent(kRootTransform);
                kTextRoot.listImageNumber.Add(imageComponent.Value);
            }


            imageComponent.Value.Target.SetActiveExt(true);
            count++;

        }

        return movingTarget;
    }

    /// <summary>
    /// Shows a single image from an arbitrary sprite path, using a root that holds at most one
    /// image of its own.
    /// </summary>
    public static GameObject CreateSingleFont(string fontPath)
    {
        ImageTextComponent.TextRoot kTextRoot = UGUIHUDManager.GetInstance().GetTextRoot(m_kTextRoot, 1);

        GameObject movingTarget = kTextRoot.Target;

        RectTransform kRootTransform = kTextRoot.LayOutTrans;
        m_kObjectTextMap.Add(movingTarget, kTextRoot);

        int restNum = kTextRoot.listImageNumber.Count;
        // Reuses the root's first image when it has one; otherwise takes a new one from the pool.
        ImageTextComponent.ImageComponent kImageNumber = (restNum > 0) ? kTextRoot.listImageNumber[0] : m_kImagePool.FetchObject();

        SpriteManager.Instance.SetImage(kImageNumber.Img, fontPath);
        kImageNumber.Img.SetNativeSize();

        kRootTransform.sizeDelta = new Vector2(kImageNumber.TargetTrans.rect.width, kImageNumber.TargetTrans.rect.height);
        // Also pins the image's own sizeDelta to its native size, so the layout matches the
        // sprite.
        kImageNumber.TargetTrans.sizeDelta = kRootTransform.sizeDelta;

        if (restNum <= 0)
        {
            kImageNumber.SetParent(kRootTransform);
            kTextRoot.listImageNumber.Add(kImageNumber);
        }

        kImageNumber.Target.SetActiveExt(true);

        return movingTarget;
    }


    /// <summary>
    /// 创建数值图文 暴击前缀且不是红色字体时改用A_NUMBER字体显示
    /// </summary>
    /// <param name="value">显示数值的大小</param>
    /// <param name="fontStyle">数值数字字体的风格 默认用的红色字体</param>
    /// <param name="prefixStyle">数值数字前面的前缀风格</param>
    /// <returns>数值图文根节点 ：放回和获取指池中对象 请只传出此对象来处理</returns>
    public static GameObject CreateNumberWithPrefix(int value, FONT_STYLE fontStyle = FONT_STYLE.RED_NUMBER, FONT_PREFIX_STYLE prefixStyle = FONT_PREFIX_STYLE.NONE)
    {
        // prefixStyle only matters in this one case: a crit in a non-red style falls back to
        // A_NUMBER, whose paths start with "Gold_". Every other case ignores the prefix.
        if (prefixStyle == FONT_PREFIX_STYLE.CRIT && fontStyle != FONT_STYLE.RED_NUMBER)
        {
            //RED_NUMBER的字体比较多 statusCrit是单独的"RED_NUMBER"字体 并不存在“GREEN_NUMBER”这样的crit显示 会找不到
            //此处用前缀的数字图片 代替statusCrit显示
            return CreateNumber(value, FONT_STYLE.A_NUMBER);
        }

        GameObject number = CreateNumber(value, fontStyle);
        return number;
    }
    /// <summary>
    /// 创建一个有文本框的文本 
    /// </summary>
    /// <param name="msg">需要显示的文本内容</param>
    /// <returns>返回的游戏物体为带有背板的有文本框 主动在此下拿取 文本框的组建 Text 用于修改</returns>
    public static GameObject CreateText(string msg)
    {
        // TextObject.InitForUse treats its parameter as the string to display, sets the text and
        // sizes the box to fit it.
        ImageTextComponent.TextObject kTextObject  =  m_kTextObject.FetchObject(msg);
        // Registered by the clone's GameObject so that Recycle and GetTextObjByGameObject can find
        // it again.
        m_kRentedTextObj.Add(kTextObject.Target , kTextObject);
        return kTextObject.Target;
    }

    /// <summary>
    /// 回收文本组件
    /// </summary>
    /// <param name="kTR"></param>
    public static void RecycleTextRoot(ImageTextComponent.TextRoot kTR)
    {
        // Gives only the root back to its pool; its images are handled by TextRoot.Recycle.
        m_kTextRoot.ReturnObject(kTR);
    }
    /// <summary>
    /// 回收单独的图片用于池子化 
    /// </summary>
    /// <param name="kIC"></param>
    public static void RecycleImageNumber(ImageTextComponent.ImageComponent kIC)
    {
        m_kImagePool.ReturnObject(kIC);
    }

    /// <summary>
    /// 回收一组值文本
    /// </summary>
    /// <param name="target"></param>
    public static void Recycle(GameObject target)
    {
        // Number roots are handed back through UGUIHUDManager and text boxes go back to the text
        // pool. A target in neither map is ignored, so a second Recycle of the same object does
        // nothing.
        if (m_kObjectTextMap.ContainsKey(target))
        {
            UGUIHUDManager.GetInstance().RecycleTextRoot(m_kObjectTextMap[target]);
            m_kObjectTextMap.Remove(target);
        }
        else
        {
            ImageTextComponent.TextObject kTextObject;
            if (m_kRentedTextObj.TryGetValue(target , out kTextObject))
            {
                m_kTextObject.ReturnObject(kTextObject);
                m_kRentedTextObj.Remove(target);
                
            }
            
        }
    }

    /// <summary>
    /// Empties only the number-root map; the roots are not handed back, and rented text boxes stay
    /// registered.
    /// </summary>
    public static void ClearAllObjectMap()
    {
        if(m_kObjectTextMap != null)
            m_kObjectTextMap.Clear();
    }



    /// <summary>
    /// Maps a digit and style to a sprite name, for example 7 in BLUE_NUMBER gives "B_7". A
    /// negative digit gives an empty string, and so does an unknown style, because nothing is
    /// appended.
    /// </summary>
    private static string GetNumberFontPath(int value, FONT_STYLE style)
    {
        if (value < 0)
        {
            Logger.LogError("ImageText.GetNumberFontPath(int value, FONT_STYLE style): value is not allow to be negative");
            return string.Empty;
        }

        StringBuilder path = new StringBuilder();
        switch (style)
        {
            case FONT_STYLE.RED_NUMBER:
                {
                    path.Append("R_");
                    path.Append(value);
                    break;
                }
            case FONT_STYLE.GREEN_NUMBER:
                {
                    path.Append("G_");
                    path.Append(value);
                    break;
                }
            case FONT_STYLE.BLUE_NUMBER:
                {
                    path.Append("B_");
                    path.Append(value);
                    break;
                }
            case FONT_STYLE.SILVER_NUMBER:
                {
                    path.Append("S_");
                    path.Append(value);
                    break;
                }
            case FONT_STYLE.YELLOW_NUMBER:
                {
                    path.Append("Y_");
                    path.Append(value);
                    break;
                }
            case FONT_STYLE.ORANGE_NUMBER:
                {
                    path.Append("O_");
                    path.Append(value);
                    break;
                }
            case FONT_STYLE.A_NUMBER:
                {
                    path.Append("Gold_");
                    path.Append(value);
                    break;
                }
            default:
                {
                    Logger.LogError("Wrong Number Style");
                    break;
                }
        }

        return path.ToString();
    }
    /// <summary>
    /// 根据返回的object返回对象里的TextObject 用于修改其中的text信息
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static ImageTextComponent.TextObject GetTextObjByGameObject(GameObject target)
    {
        ImageTextComponent.TextObject returnTextObj = null;
        if (m_kRentedTextObj.TryGetValue(target,out returnTextObj))
        {
            return returnTextObj;
        }
        return null;
    }
}

//重组ImageText的写法，实现类似于控制器
namespace ImageTextComponent
{
    /// <summary>
    /// A pooled GameObject holding one image with a RenderingAgent tied to the HUD camera. It is
    /// used as one digit or glyph under a TextRoot's layout.
    /// </summary>
    [System.Serializable]
    public class ImageComponent : IzPoolElement
    {
        private ImageWrapper m_imgComponentRef;
        private GameObject m_kTarget;
        private RectTransform m_kPoolRootTrans;
        private RectTransform m_kTargetTrans;
        Vector2 m_vec2StayPoint;
        private RenderingAgent m_kRenderingAgent;
        public ImageComponent()
        {
            m_kTarget = new GameObject("ImageNumber");
            m_imgComponentRef = m_kTarget.AddComponent<ImageWrapper>();
            m_imgComponentRef.canvasRenderer.Clear();

            m_kRenderingAgent = m_kTarget.AddComponent<RenderingAgent>();
            m_kRenderingAgent.UICamera = CameraManager.UGUICameraMgr.Instance.HudCamera;
            m_kRenderingAgent.SelfRectTransform = m_kTarget.transform as RectTransform;
            m_kRenderingAgent.Boundary = UGUIHUDManager.GetInstance().hudRootRectTrans;


            m_vec2StayPoint = new Vector2(10000, 10000);
        }

        /// <summary>
        /// TargetTrans is assigned only here, so it stays null until the pool has called InitData.
        /// </summary>
        public void InitData(object param = null)
        {
            m_kPoolRootTrans = param as RectTransform;
            m_kTargetTrans = m_kTarget.GetComponent<RectTransform>();
            m_imgComponentRef.canvasRenderer.Clear();

            SetParent(m_kPoolRootTrans);
        }
        public void SetParent(Transform parent)
        {
            m_kTargetTrans.SetParentExt(parent, false);
        }
        /// <summary>
        /// Marks vertices and material dirty so the image is rebuilt when it is next drawn.
        /// </summary>
        public void InitForUse(object param = null)
        {
            m_imgComponentRef.SetVerticesDirty();
            m_imgComponentRef.SetMaterialDirty();
        }
        /// <summary>
        /// Drops both sprites and clears the renderer, so a parked image draws nothing.
        /// </summary>
        public void Clear()
        {
            m_imgComponentRef.overrideSprite = null;
            m_imgComponentRef.sprite = null;
            m_imgComponentRef.canvasRenderer.Clear();
        }
        /// <summary>
        /// Returns itself to the image pool first, then moves back under the pool root and out of
        /// any layout.
        /// </summary>
        public void Recycle()
        {
            ImageText.RecycleImageNumber(this);
            SetParent(m_kPoolRootTrans);
        }
        public void Destroy()
        {
        }

        public GameObject Target
        {
            get
            {
                return m_kTarget;
            }
        }

        public RectTransform TargetTrans
        {
            get
            {
                return m_kTargetTrans;
            }
        }
        public Image Img
        {
            get
            {
                return m_imgComponentRef;
            }
        }

    }



    /// <summary>
    /// A pooled root whose "LayOut" child holds a HorizontalLayoutGroup; digits parented under
    /// LayOutTrans are laid out from left to right in the order they were added.
    /// </summary>
    [System.Serializable]
    public class TextRoot : IzPoolElement
    {
        private GameObject m_kTarget;
        private GameObject m_kLayoutObj;
        private HorizontalLayoutGroup m_kLayout;
        private RectTransform m_kPoolRootTrans;
        private RectTransform m_kTargetTrans;
        private RectTransform m_kLayOutTrans;
        public List<ImageComponent> listImageNumber;

        private Vector2 m_vec2StayPoint;


        public TextRoot()
        {
            listImageNumber = new List<ImageComponent>();

            m_kTarget = new GameObject("ImageTextRoot");
            m_kTarget.AddComponent<RectTransform>();

            m_kLayoutObj = new GameObject("LayOut");
            m_kLayoutObj.transform.SetParentExt(m_kTarget.transform);
            m_kLayout = m_kLayoutObj.AddComponent<HorizontalLayoutGroup>();
            m_kLayout.childForceExpandHeight = true;
            m_kLayout.childForceExpandWidth = true;

            m_kTargetTrans = m_kTarget.GetComponent<RectTransform>();
            m_kLayOutTrans = m_kLayoutObj.GetComponent<RectTransform>();

            // Idle roots are parked at (10000, 10000), away from the visible HUD area.
            m_vec2StayPoint = new Vector2(10000, 10000);
        }
        public void InitData(object param = null)
        {
            m_kPoolRootTrans = param as RectTransform;
            m_kTargetTrans.SetParentExt(m_kPoolRootTrans);
            m_kTargetTrans.anchoredPosition = m_vec2StayPoint;
        }
        public void InitForUse(object param = null)
        {
            // Moves the root back to the origin of its parent when it is handed out.
            m_kTargetTrans.anchoredPosition = new Vector2(0, 0);
        }
        /// <summary>
        /// Clear keeps listImageNumber, so a root that is only cleared keeps its images for the
        /// next CreateNumber as restNum.
        /// </summary>
        public void Clear()
        {
            m_kTargetTrans.anchoredPosition = m_vec2StayPoint;
            for (int i = 0; i < listImageNumber.Count; i++) listImageNumber[i].Clear();
        }
        /// <summary>
        /// Full recycle: the root returns to its pool, each of its images goes back to the image
        /// pool, and the emptied list makes the next use fetch fresh images.
        /// </summary>
        public void Recycle()
        {
            ImageText.RecycleTextRoot(this);
            m_kTargetTrans.SetParentExt(m_kPoolRootTrans);

            for (int i = 0; i < listImageNumber.Count; i++)
            {
                listImageNumber[i].Recycle();
                
            }
            listImageNumber.Clear();
        }
        public void Destroy()
        {
        }

        public int ImageCount
        {
            get
            {
                return listImageNumber.Count;
            }
        }

        public GameObject Target
        {
            get
            {
                return m_kTarget;
            }
        }

        public RectTransform TargetTrans
        {
            get
            {
                return m_kTargetTrans;
            }
        }

        public GameObject LayOutNode
        {
            get
            {
                return m_kLayoutObj;
            }
        }
        public RectTransform LayOutTrans
        {
            get
            {
                return m_kLayOutTrans;
            }
        }
    }


    /// <summary>
    /// A pooled text box cloned from the template: a background Image on the root and a Text on its
    /// first child, faded through Alpha.
    /// </summary>
    [System.Serializable]
    public class TextObject : IzPoolElement
    {
        private GameObject m_kTarget;
        public float ActiveTime = 0f;
        private RectTransform m_kTargetTrans;
        private RectTransform m_kPoolRootTrans;
        private Image m_imgBackground;
        private Text m_txtContent;
        Vector2 m_vec2StayPoint;

        /// <summary>
        /// Clones the template, reads the background and the Text of child 0, and parks both at
        /// (10000, 10000) under the template's parent.
        /// </summary>
        public void InitData(object param = null)
        {
            GameObject template = param as GameObject;

            m_kPoolRootTrans = template.transform.parent as RectTransform;
            m_kTarget = GameObjectExt.Instantiate(template) as GameObject;
            m_kTargetTrans = m_kTarget.GetComponent<RectTransform>();
            m_imgBackground = m_kTarget.GetComponent<Image>();
            m_txtContent = m_kTargetTrans.GetChild(0).GetComponent<Text>();
            m_kTargetTrans.SetParentExt(m_kPoolRootTrans);
            m_vec2StayPoint = new Vector2(10000, 10000);
            m_kTargetTrans.anchoredPosition = m_txtContent.rectTransform.anchoredPosition = m_vec2StayPoint;
        }
        /// <summary>
        /// Resets ActiveTime and opacity, then fits the box width to the text's preferred width.
        /// The height stays unchanged, and the text moves back to the box's origin.
        /// </summary>
        public void InitForUse(object param = null)
        {
            ActiveTime = 0f;
            Alpha = 1f;
            string textContent = param as string;
            m_kTarget.SetActiveExt(true);
            m_txtContent.text = textContent;
            m_kTargetTrans.sizeDelta = new Vector2(m_txtContent.preferredWidth, m_kTargetTrans.rect.height);
            m_txtContent.rectTransform.anchoredPosition = Vector2.zero;
        }
        public void Clear()
        {
            ActiveTime = 0f;
            m_txtContent.text = string.Empty;
            m_kTargetTrans.anchoredPosition = m_txtContent.rectTransform.anchoredPosition = m_vec2StayPoint;
        }
        public void Recycle()
        {
        }
        public void Destroy()
        {
        }
        public GameObject Target
        {
            get
            {
                return m_kTarget;
            }
        }

        public RectTransform TargetTrans
        {
            get
            {
                return m_kTargetTrans;
            }
        }
        /// <summary>
        /// Clamps the value to the range 0 to 1 (1.5 becomes 1) and sets the same alpha on the
        /// background and the text, keeping their RGB.
        /// </summary>
        public float Alpha
        {
            set
            {
                Color backgroundColor = m_imgBackground.color;
                Color textColor = m_txtContent.color;
                float a = Mathf.Clamp01(value);
                m_imgBackground.color = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, a);
                m_txtContent.color = new Color(textColor.r, textColor.g, textColor.b, a);
            }
        }
    }
}
/// <summary>
/// 定时器封装
/// </summary>
public class LuaTimer
{
    private float m_timeIndex;
    private float m_interval;
    private LuaInterface.LuaFunction m_timeCallBack;
    private LuaInterface.LuaFunction m_timerEndCallBack;

    public delegate void CALL_BACK();
    private CALL_BACK m_timeCallBackForCsharp = null;
    private CALL_BACK m_timerEndCallBackForCsharp = null;

    /// <summary>
    /// An interval within ±0.00001 becomes 1 second. Any other interval is raised to at least this
    /// frame's deltaTime, so 0.005 with a deltaTime of 0.016 becomes 0.016, and negative values do
    /// the same. Each call adds another OnUpdate subscription.
    /// </summary>
    public void BeginTimer(float interval, LuaInterface.LuaFunction timerCallBack = null, LuaInterface.LuaFunction timerEndCallBack = null)
    {
        m_timeCallBack = timerCallBack;
        m_timerEndCallBack = timerEndCallBack;
        m_timeIndex = 0;
        if (interval >= -0.00001f && interval <= 0.00001f)
        {
            m_interval = 1;
        }
        else
        {
            m_interval = interval;
            if (m_interval <= Time.deltaTime)
            {
                m_interval = Time.deltaTime;
            }
        }
        SingletonMonoBehaviour<GlobalTimer>.Instance.lateUpdate += OnUpdate;
    }
    /// <summary>
    /// Calls the Lua callback on every lateUpdate with no interval; it is stopped only by
    /// StopLuaTimer, because StopTimer removes OnUpdate, not OnLuaUpdate.
    /// </summary>
    public void BeginLuaTimer(LuaInterface.LuaFunction timerCallBack)
    {
        m_timeCallBack = timerCallBack;
        SingletonMonoBehaviour<GlobalTimer>.Instance.lateUpdate += OnLuaUpdate;
    }
    public void BeginTimerForCsharp(float interval, CALL_BACK timerCallBack = null, CALL_BACK timerEndCallBack = null)
    {
        m_timeCallBackForCsharp = timerCallBack;
        m_timerEndCallBackForCsharp = timerEndCallBack;
        m_timeIndex = 0;
        if (interval >= -0.00001f && interval <= 0.00001f)
        {
            m_interval = 1;
        }
        else
        {
            m_interval = interval;
            if (m_interval <= Time.deltaTime)
            {
                m_interval = Time.deltaTime;
            }
        }
        SingletonMonoBehaviour<GlobalTimer>.Instance.lateUpdate += OnUpdate;
    }

    /// <summary>
    /// Unsubscribes OnUpdate and then fires whichever end callbacks, Lua and C#, were given.
    /// </summary>
    public void StopTimer()
    {
        SingletonMonoBehaviour<GlobalTimer>.Instance.lateUpdate -= OnUpdate;
        m_timeIndex = 0;
        m_interval = 0;
        if (m_timerEndCallBack != null)
        {
            m_timerEndCallBack.Call();
        }
        if (m_timerEndCallBackForCsharp != null)
        {
            m_timerEndCallBackForCsharp();
        }
    }

    private void OnUpdate(float dt)
    {
        // On reaching the interval the counter resets to 0, so any excess is dropped: with an
        // interval of 1 and steps of 0.4, it fires at 1.2 and then counts again from 0.
        m_timeIndex += dt;
        if (m_timeIndex >= m_interval)
        {
            if (m_timeCallBack != null)
            {
                m_timeCallBack.Call();
            }
            if (m_timeCallBackForCsharp != null)
            {
                m_timeCallBackForCsharp();
            }
            m_timeIndex = 0;
        }
    }

    /// <summary>
    /// Unlike StopTimer, this calls no end callback.
    /// </summary>
    public void StopLuaTimer()
    {
        SingletonMonoBehaviour<GlobalTimer>.Instance.lateUpdate -= OnLuaUpdate;
        m_timeIndex = 0;
        m_interval = 0;
    }

    public void OnLuaUpdate( float dt)
    {
        if (m_timeCallBack != null)
        {
            m_timeCallBack.Call();
        }
    }
}
