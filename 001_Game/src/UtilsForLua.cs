/*
 * Static helpers called from Lua scripts, where types and events can only be named by strings or
 * enum values. They cover looking up and adding components by type name, reparenting and finding
 * children by slash path, particle sorting order, and subscribing LuaFunction callbacks to UGUI
 * events. Further helpers handle recursive layer changes, protocol id packing and conversions
 * between numbers, Chinese numerals and weekday names. DailyTaskVatilyStatusList stores a bit list
 * in a static field that SetDailyTaskVatilyStaus later edits, so the first must be called before
 * the second. numberToArray yields digits in reverse, and SetBattleValue reads them backwards to
 * build one sprite object per digit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Linq;
using System.Security.Cryptography;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using Game.UI;
using DG.Tweening;
using Game.UI.UIComponent;

public static class UtilsForLua
{
    /// <summary>
    /// Index i holds the Chinese numeral for i, from 0 to 10; NumToString clamps larger inputs to
    /// the last entry.
    /// </summary>
    static string[] m_kNumbers = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
    /// <summary>
    /// Weekday names from Monday at index 0 to Sunday at index 6; WeekToInt returns the index plus
    /// one.
    /// </summary>
    static string[] m_kWeekDates = new string[] { "星期一", "星期二", "星期三", "星期四", "星期五", "星期六", "星期日" };
    
    public static void InitUGUITools()
    {
    }
    #region FindComponent

    /// <summary>
    /// Resolves typeName against the assembly held by Engine.GameTools first, so a type found there
    /// is added by its Type; when that assembly is null or lacks the name, Unity's string-based
    /// AddComponent is used instead.
    /// </summary>
    public static Component AddComponent(GameObject obj , string typeName)
    {
        Assembly kImageEffectAssembly = Engine.GameTools.assembly;
        if (kImageEffectAssembly != null)
        {
            Type type = kImageEffectAssembly.GetType(typeName);
            if (type == null)
                return obj.AddComponent(typeName);
            return obj.AddComponent(type);
        }
        return obj.AddComponent(typeName);
	}
    /// <summary>
    /// Maps known type names to the generic GetComponent call so Lua can pass a plain string. Names
    /// outside the switch go to Unity's string lookup, and a null object returns null.
    /// </summary>
    public static Component GetComponent(GameObject obj, string typeName)
    {
        if (obj == null)
            return null;
        Component com;
        switch(typeName)
        {
			case "RenderingAgent":
				com = obj.GetComponent<Game.UI.UIComponent.RenderingAgent> ();
				break;
            case "EventSystem":
                com = obj.GetComponent<UnityEngine.EventSystems.EventSystem>();
                break;
            case "StandaloneInputModule":
                com = obj.GetComponent<UnityEngine.EventSystems.StandaloneInputModule>();
                break;
            case "TouchInputModule":
                com = obj.GetComponent<UnityEngine.EventSystems.TouchInputModule>();
                break;
            case "Text":
                com = obj.GetComponent<UnityEngine.UI.Text>();
                break;
            case "TextWrapper":
                com = obj.GetComponent<TextWrapper>();
                break;
            case "InputField":
                com = obj.GetComponent<UnityEngine.UI.InputField>();
                break;
            case "Button":
                com = obj.GetComponent<UnityEngine.UI.Button>();
                break;
            case "Slider":
                com = obj.GetComponent<UnityEngine.UI.Slider>();
                break;
            case "Canvas":
                com = obj.GetComponent<UnityEngine.Canvas>();
                break;
            case "Camera":
                com = obj.GetComponent<UnityEngine.Camera>();
                break;
            case "GraphicRaycaster":
                com = obj.GetComponent<UnityEngine.UI.GraphicRaycaster>();
                break;
            case "RectTransform":
                com = obj.GetComponent<RectTransform>();
                break;
            case "VerticalLayoutGroup":
                com = obj.GetComponent<UnityEngine.UI.VerticalLayoutGroup>();
                break;
            case "HorizontalLayoutGroup":
                com = obj.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>();
                break;
            case "GridLayoutGroup":
                com = obj.GetComponent<UnityEngine.UI.GridLayoutGroup>();
                break;	
            case "ScrollRect":
                com = obj.GetComponent<UnityEngine.UI.ScrollRect>();
                break;	
			case "PropsProxy":
				com = obj.GetComponent<PropsProxy>();
				break;
			case "Animator":
				com = obj.GetComponent<Animator>();
				break;
			case "UGUITable":
				com = obj.GetComponent<UGUITable>();
				break;
            case "Toggle":
            // Both names resolve to KToggle, so a component is returned under "Toggle" only if it
            // is a KToggle.
            case "KToggle":
                com = obj.GetComponent<Game.UI.UIComponent.KToggle>();
                break;
			case "ButtonTime":
                    com = obj.GetComponent<ButtonTime>();
                break;
			case "RookieGuide":
				com = obj.GetComponent<RookieGuide>();
				break;
			case "UGUIClick":
                com = obj.GetComponent<UGUIClick>();
                break;
			case "UGUIEventHandlerBase":
				com = obj.GetComponent<UGUIEventHandlerBase>();
				break;
			case "Circle":
				com = obj.GetComponent<Circle>();
				break;
			case "Arrow":
				com = obj.GetComponent<Arrow>();
				break;
			case "EventOnDrag":
				com = obj.GetComponent<EventOnDrag>();
				break;
			case "ModAction":
				com = obj.GetComponent<ModAction>();
				break;
			case "RawImage":
				com = obj.GetComponent<UnityEngine.UI.RawImage>();
				break;
			case "PolygonCollider2D":
				com = obj.GetComponent<UnityEngine.PolygonCollider2D>();
				break;
			case "ImageWrapper":
				com = obj.GetComponent<Game.UI.ImageWrapper>();
				break;
            case "ParticleSystem" :
                com = obj.GetComponent<UnityEngine.ParticleSystem>();
                break;
            // String lookup for any other component name.
            default:
                com = obj.GetComponent(typeName);
                break;
        }
        
        return com;
    }

    /// <summary>
    /// Points the object's RenderingAgent at the root camera of the UGUI camera manager; nothing
    /// happens when no RenderingAgent is attached.
    /// </summary>
    public static void SetUICanvasCameraToRenderingAgent(GameObject go)
    {
		Game.UI.UIComponent.RenderingAgent kRenderingAgent = go.GetComponent<Game.UI.UIComponent.RenderingAgent> ();
		if(kRenderingAgent != null)
			kRenderingAgent.UICamera = CameraManager.UGUICameraMgr.Instance.RootCamera;
    }

    /// <summary>
    /// Overload taking a Component: only Camera, Toggle and KToggle are recognised, and any other
    /// name yields null rather than falling back to a string lookup.
    /// </summary>
    public static Component GetComponent(Component compont, string typeName)
    {
        Component com;
        switch (typeName)
        {
            case "Camera":
                com = compont.GetComponent<Camera>();
                break;
            case "Toggle":
            case "KToggle":                
                com = compont.GetComponent<Game.UI.UIComponent.KToggle>();
                break;
            default:
                com = null;
                break;
        }
        return com;
    }
    #endregion

    #region Active

    public static void SetActive(GameObject obj, bool act)
    {
        obj.SetActiveExt(act);
    }

    #endregion

    #region Parent

    /// <summary>
    /// Reparents with worldPositionStays false, so the child keeps its local position, rotation and
    /// scale relative to the new parent. A null parent leaves the child where it is.
    /// </summary>
    public static void SetParent(GameObject parentObj, GameObject childObj)
    {
		bool worldPositionStays = false;
        if (parentObj == null)
            return;
        
        Transform trans = childObj.GetComponent<Transform>();
        RectTransform rTrans = childObj.GetComponent<RectTransform>();
        
        if (trans != null)
        {
            Transform parTrans = parentObj.GetComponent<Transform>();
			trans.SetParentExt(parTrans, worldPositionStays);
        }
        else if (rTrans != null)
        {
            RectTransform parRTrans = parentObj.GetComponent<RectTransform>();
			rTrans.SetParentExt(parRTrans, worldPositionStays);
        }
    }
	/// <summary>
	/// Assigns transform.parent directly, then resets local position and rotation to zero and local
	/// scale to one, so the child sits exactly at the parent's origin. Nothing happens unless both
	/// objects are present.
	/// </summary>
	public static void SetParents(GameObject parentObj, GameObject childObj) {
		if(parentObj != null && childObj) {
			childObj.transform.parent = parentObj.transform;
			childObj.transform.localPosition = new Vector3 (0, 0, 0);
			childObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));;
			childObj.transform.localScale = new Vector3 (1, 1, 1);
		}
	}
	/// <summary>
	/// Transform overload with worldPositionStays false; it does nothing if either argument is
	/// null.
	/// </summary>
	public static void SetParent(Transform parentObj, Transform childObj)
	{
		bool worldPositionStays = false;
		if (parentObj != null && childObj != null) {
			childObj.SetParentExt(parentObj, worldPositionStays);
		}
	}
    #endregion

    #region GetChildObject

    /// <summary>
    /// Finds a child of parentObj by name and returns its GameObject. It returns null for a null
    /// parent or when no child matches.
    /// </summary>
    public static GameObject GetChildObject(GameObject parentObj, string childName)
    {
        if (parentObj == null)
            return null;
        Transform trans = parentObj.transform.FindChild(childName);
        GameObject childObj;
        if (trans != null)
        {
            childObj = trans.gameObject;
        }
        else 
        {
            childObj = null;
        }
        return childObj;
    }

    #endregion

    public static void Play(ParticleSystem partcle)
    {
        partcle.Play();
    }	

    public static void Pause(ParticleSystem partcle)
    {
        partcle.Pause();
    }

    /// <summary>
    /// Applies the order to every Renderer on the particle's object and its active children, so
    /// nested particle systems draw at the same order.
    /// </summary>
    public static void SetParticleSortingOrder(ParticleSystem particle, int sortingOrder)
    {
        UnityEngine.Renderer[] renders = particle.gameObject.GetComponentsInChildren<UnityEngine.Renderer>();
        for (int i = 0; i < renders.Length;i++ )
        {
            renders[i].sortingOrder = sortingOrder;
        }
    }

    public static void SetRectTransformSortingOrder(RectTransform rect, int sortingOrder)
    {
        rect.renderer.sortingOrder = sortingOrder;
    }

    /// <summary>
    /// Splits path on '/' and descends one name at a time. For example, "Panel/Title" looks up
    /// Panel under the root and then Title under Panel. The walk stops at the first missing segment
    /// and returns null.
    /// </summary>
    public static GameObject GetChildObjectByPath(GameObject pathRootObj, string path)
    {
        GameObject pathObj = pathRootObj;
        
        string[] pathNames = path.Split('/');
        for (int i = 0; i < pathNames.Length; i++)
        {
            pathObj = GetChildObject(pathObj, pathNames[i]);
            if (pathObj == null)
            {
                break;
            }
        }
        return pathObj;
    }

    /// <summary>
    /// Only FullScreenWindow changes anything: anchors spanning 0 to 1 with zero offsets stretch
    /// the rect to fill its parent exactly. NormalWindow, Component and unknown names leave the
    /// rect untouched.
    /// </summary>
    public static void SetAutoSize(RectTransform rectTrans, string targetType)
    {
        switch (targetType)
        {
            case "FullScreenWindow":
                rectTrans.anchorMax = Vector2.one;
                rectTrans.anchorMin = Vector2.zero;
                rectTrans.offsetMax = Vector2.zero;
                rectTrans.offsetMin = Vector2.zero;
                break;
            case "NormalWindow":
                break;
            case "Component":
                break;
        }
    }
    
    /// <summary>
    /// Turns every '@' into a newline, so "a@b" becomes "a", a line break, then "b". Null and
    /// strings without '@' come back unchanged.
    /// </summary>
    public static string Replace(string text)
    {
        if (text != null && text.Contains("@"))
        {
            return text.Replace('@', '\n');
        }
        else
        {
            return text;
        }
    }


    public static void CanvasCleanUp(GameObject canvas)
    {
    }
    
    /// <summary>
    /// Detects the component's type by casting and subscribes the Lua function to its main event.
    /// Button clicks pass no argument, Slider and Scrollbar pass the float value, ScrollRect passes
    /// the Vector2 position, Toggle passes the bool state and InputField passes the text. A target
    /// of none of these types gets no listener.
    /// </summary>
    public static void AddComponentListener(Component target, LuaInterface.LuaFunction luaFunc, UGUIExtend.UGUIEventType type = UGUIExtend.UGUIEventType.EU_NONE)
    {
        Button button = target as Button;
        if (button != null)
        {
            button.onClick.AddListener(() =>
            {
                luaFunc.Call();
            });

            return;
        }

        Slider slider = target as Slider;
        if (slider != null)
        {
            slider.onValueChanged.AddListener((float value) =>
            {
                luaFunc.Call(value);
            });

            return;
        }

        Scrollbar scrollbar = target as Scrollbar;
        if (scrollbar != null)
        {
            scrollbar.onValueChanged.AddListener((float value) =>
            {
                luaFunc.Call(value);
            });

            return;
        }

        // The ScrollRect and Toggle branches have no early return, so the checks below still run
        // after them.
        ScrollRect scrollrect = target as ScrollRect;
        if (scrollrect != null)
        {
            scrollrect.onValueChanged.AddListener((Vector2 value) =>
            {
                luaFunc.Call(value);
            });
        }

        Toggle toggle = target as Toggle;
        if (toggle != null)
        {
            toggle.onValueChanged.AddListener((bool value) =>
            {
                luaFunc.Call(value);
            });
        }

        InputField inputField = target as InputField;
        if (inputField != null)
        {
            // The event type chooses the InputField event: EU_CHANGE and any unlisted type
            // subscribe to end of edit, while EU_ONCHANGE subscribes to every text change.
            switch (type)
            {
                case UGUIExtend.UGUIEventType.EU_CHANGE:
                    inputField.onEndEdit.AddListener((string value) =>
                    {
                        luaFunc.Call(value);
                    });
                    break;
                case UGUIExtend.UGUIEventType.EU_ONCHANGE:
                    inputField.onValueChange.AddListener((string value) =>
                    {
                        luaFunc.Call(value);
                    });
                    break;
                default:
                    {
                        inputField.onEndEdit.AddListener((string value) =>
                        {
                            luaFunc.Call(value);
                        });
                    }
                    break;
            }

        }
    }

    /// <summary>
    /// Does the same wiring as AddComponentListener, but the caller names the component kind
    /// instead of relying on type checks. The target is cast with 'as' and used directly, so it
    /// must really be of the named kind. DEFAULT and unlisted kinds add nothing.
    /// </summary>
    public static void AddListenerForCP(Component target, LuaInterface.LuaFunction luaFunc, UGUIExtend.UGUIComponentType CPType = UGUIExtend.UGUIComponentType.DEFAULT, UGUIExtend.UGUIEventType type = UGUIExtend.UGUIEventType.EU_NONE)
    {
        switch (CPType)
        {
            case UGUIExtend.UGUIComponentType.BUTTON:
                {
                    Button button = target as Button;
                    button.onClick.AddListener(() =>
                    {
                        luaFunc.Call();
                    });
                }
                break;
            case UGUIExtend.UGUIComponentType.BUTTONWRAPPER:
                {
                    ButtonWrapper bw = target as ButtonWrapper;
                    // Only pointer down, pointer up and pointer click are handled for
                    // ButtonWrapper; any other event type adds no listener.
                    switch (type)
                    {
                        case UGUIExtend.UGUIEventType.EU_POINTERDOWN:
                            bw.onPointerDown.AddListener(() =>
                            {
                                luaFunc.Call();
                            });
                            break;
                        case UGUIExtend.UGUIEventType.EU_POINTERUP:
                            bw.onPointerUp.AddListener(() =>
                            {
                                luaFunc.Call();
                            });
                            break;
                        case UGUIExtend.UGUIEventType.EU_POINTERCLICK:
                            bw.onClick.AddListener(() =>
                            {
                                luaFunc.Call();
                            });
                            break;
                    }
                }
                break;
            case UGUIExtend.UGUIComponentType.SLIDER:
                {
                    Slider slider = target as Slider;
                    slider.onValueChanged.AddListener((float value) =>
                    {
                        luaFunc.Call(value);
                    });
                }
                break;
            case UGUIExtend.UGUIComponentType.SCROLLBAR:
                {
                    Scrollbar scrollbar = target as Scrollbar;
                    scrollbar.onValueChanged.AddListener((float value) =>
                    {
                        luaFunc.Call(value);
                    });
                }
                break;
            case UGUIExtend.UGUIComponentType.SCROLLRECT:
                {
                    ScrollRect scrollrect = target as ScrollRect;
                    scrollrect.onValueChanged.AddListener((Vector2 value) =>
                    {
                        luaFunc.Call(value);
                    });
                }
                break;
            case UGUIExtend.UGUIComponentType.TOGGLE:
                {
                    Toggle toggle = target as Toggle;
                    toggle.onValueChanged.AddListener((bool value) =>
                    {
                        luaFunc.Call(value);
                    });
                }
                break;
            case UGUIExtend.UGUIComponentType.INPUTFIELD:
                {
                    InputField inputField = target as InputField;
                    // Event choice matches AddComponentListener: end of edit unless EU_ONCHANGE is
                    // given.
                    switch (type)
                    {
                        case UGUIExtend.UGUIEventType.EU_CHANGE:
                            inputField.onEndEdit.AddListener((string value) =>
                            {
                                luaFunc.Call(value);
                            });
                            break;
                        case UGUIExtend.UGUIEventType.EU_ONCHANGE:
                            inputField.onValueChange.AddListener((string value) =>
                            {
                                luaFunc.Call(value);
                            });
                            break;
                        default:
                            {
                                inputField.onEndEdit.AddListener((string value) => 
                                {
                                    luaFunc.Call(value);
                                });
                            }break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Assigns the layer to the object and then recursively to every descendant, depth first. It
    /// walks Transform children directly, so inactive children are included.
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            Transform child = t.GetChild(i);
            SetLayer(child.gameObject, layer);
        }
    }

    /// <summary>
    /// Requests the model from IzModelCache.ms_kSig and forwards the loaded GameObject and the
    /// loader's param to the Lua callback; priority is passed through unchanged.
    /// </summary>
    public static void GetModelForLua(string strURL, LuaInterface.LuaFunction luaFunc, ushort priority)
    {
        IzModelCache.ms_kSig.GetModel(strURL, (GameObject kGO, object param)=> {
            luaFunc.Call(kGO, param);
        }, null, priority, false);
    }

    /// <summary>
    /// Packs modId above the low 8 bits and msgId into the low 8 bits, so mod 3 and msg 5 give
    /// 3*256+5 = 773. msgId must be below 256, or its higher bits mix into modId's bits.
    /// </summary>
    public static int MakeProtoID(int modId, int msgId)
    {
        return (modId << 8) | msgId;
    }


    public static Engine.ByteArray CreateByteArray()
    {
        return new Engine.ByteArray();
    }

    ///向游戏传递数据
    public static void SetArrow(Vector3 vect, bool type)
    {
        // Writes ArrowScript's static fields, clearing flag before storing the circle type and
        // position.
        ArrowScript.flag = false;
        ArrowScript.circleType = type;
        ArrowScript.circleVect = vect;
    }

    /// <summary>
    /// Returns the Chinese numeral for 0 to 10; anything above 10 is clamped to the numeral for
    /// ten, so 15 gives ten.
    /// </summary>
    public static string NumToString(uint num = 0)
    {
        if (num >= m_kNumbers.Length)
        {
            num = (uint)(m_kNumbers.Length - 1);
        }
        return m_kNumbers[num];
    }
    /// <summary>
    /// Maps Monday to 1 through Sunday to 7; a name that matches nothing also returns 1, the same
    /// as Monday.
    /// </summary>
    public static int WeekToInt(string weekDate)
    {
        for (int i = 0; i < m_kWeekDates.Length; ++i )
        {
            if (weekDate == m_kWeekDates[i])
            {
                return i + 1;
            }
        }
        return 1;
    }
    
    //暂停游戏
    public static void PauseGame()
    {
        // Pauses the global state first, then halts the main role's movement.
        GlobalStateManager.Pause();
        EntityMainRole.Instance.MoveStop(true);
    }
    
    //射击
    public static void LuaShoot()
    {
        EntityMainRole.Instance.RoleShoot();
    }

    //恢复游戏
    public static void ReturnGame()
    {
        GlobalStateManager.Resume();
    }

    public static bool GetFlag()
    {
        return MainView.newbieFlag;
    }

    //获取日常任务按钮的状态列表
    private static List<String> vatilyStatusList;
    /// <summary>
    /// Expands num into its binary digits, padded with leading zeros to at least five, then
    /// reverses them so index 0 is the lowest bit. For example, num 6 is "110", padded to "00110",
    /// giving ["0","1","1","0","0"]. Numbers needing more than five bits keep all their digits. The
    /// list is stored in vatilyStatusList for SetDailyTaskVatilyStaus.
    /// </summary>
    public static List<string> DailyTaskVatilyStatusList(int num)
    {
		int count = 5;
        string str = Convert.ToString(num, 2);
        string newStr = "";
		if (str.Length < count)
        {
			for (int i = 0; i < count - str.Length; i++)
            {
                newStr += "0";
            }
        }
        string result = newStr + str;
        vatilyStatusList = new List<string>();
        for (int i = 0; i < result.Length; i++)
        {
            vatilyStatusList.Add(result[i]+"");
        }
        vatilyStatusList.Reverse();
        return vatilyStatusList;

    }

    /// <summary>
    /// Writes value at the 1-based index of the list built by the last DailyTaskVatilyStatusList
    /// call, then reads the list from the end to rebuild the binary string and parses it.
    /// Continuing the example, setting index 1 to "1" gives "00111", which is 7. It returns 0 if no
    /// list exists or the index is out of range.
    /// </summary>
    public static int SetDailyTaskVatilyStaus(int index, string value)
    {
        if (vatilyStatusList == null || index < 1 || index - 1 >= vatilyStatusList.Count)
        {
            return 0;
        }
        vatilyStatusList[index - 1] = value;
        string stri = "";
        for (int i = vatilyStatusList.Count - 1; i >= 0; i--)
        {
            stri += vatilyStatusList[i];
        }
        // Parsing as UInt16 limits the list to 16 digits, each of which must be "0" or "1";
        // anything else makes the conversion throw.
        int num = Convert.ToUInt16(stri, 2);

        return num;
    }

    public static void FingerFlag()
    {
        SceneFight.m_FingerFlag = true;
    }

    //脚本控件的使用与隐藏
    public static void MackScriptEnabled(GameObject gameObject, string component, bool flag)
    {
       

        (gameObject.GetComponent(component) as MonoBehaviour).enabled = flag;

    }

	/// <summary>
	/// Builds a detail record for the given proto id with stack 1, all five slots set to -1, zero
	/// level, star and role, and empty baptise and enchant attribute lists.
	/// </summary>
	public static Proto_detailItemInfo GetItem(int id){
        List < Proto_attr > ProAttrlist = new  List < Proto_attr >();
        List<Proto_baptise_attr> ProBapAttrlist = new List<Proto_baptise_attr>();
		
      	Proto_detailItemInfo detailItemInfo = new Proto_detailItemInfo(){
            isBrief = 0,
                pos = 0,
                protoId = id,
                roleId = 0,
                slot1 = -1,
                slot2 = -1,
                slot3 = -1,
                slot4 = -1,
                slot5 = -1,
                slv = 0,
                stack = 1,
                star = 0,
                baptiseAttr = ProBapAttrlist,
                enchantAttr = ProAttrlist
        };

		return detailItemInfo;
	}

    /// <summary>
    /// Emits the decimal digits least significant first, so 305 gives "503", and 0 gives "0".
    /// SetBattleValue walks the result backwards to restore reading order. For a negative number
    /// every remainder is negative, so each digit is appended with a minus sign.
    /// </summary>
    public static StringBuilder numberToArray(int num)
    {
        StringBuilder s = new StringBuilder();
         if (num != 0)
            {
                while (num != 0)
                {
                   int  remainder = num % 10;
                    num = num / 10;
                   s.Append(remainder.ToString());
                }
            
            }
            else
            {
                s.Append("0");
            }
        return s;
    }

    /// <summary>
    /// Clears earlier digit objects under parent, then for each digit from most to least
    /// significant clones template, sets its image to the sprite named png plus the digit, and
    /// appends it under parent named after that digit. With "503" from 305, it creates 3, 0 and 5
    /// in that order.
    /// </summary>
    public static void SetBattleValue(string png, StringBuilder  num, GameObject template ,Transform parent)
    {
        ClearData(parent, template.name);
        for (int i = num.Length - 1; i >= 0; i--)
        { 
            // The template itself is never removed, because ClearData skips children with the
            // template's name.
            GameObject item = GameObjectExt.Instantiate(template) as GameObject;
            item.SetActiveExt(true);
             SpriteManager.Instance.SetImage(item.GetComponent<Image>(),png + num[i].ToString(),false);
            item.transform.SetParent(parent,false);
             item.name = num[i].ToString();
        }
    }
    /// <summary>
    /// Destroys every child of parent whose name differs from templateName. Destroy is deferred to
    /// the end of the frame, so childCount and child indices stay stable while the loop runs.
    /// </summary>
    public static void ClearData(Transform parent,string templateName)
    {
        for (int i = 0; i <= parent.childCount - 1; i++)
        {
            Transform itemTran = parent.GetChild(i);
            if (itemTran.name != templateName)
                GameObject.Destroy(itemTran.gameObject);
        }
    }
}
