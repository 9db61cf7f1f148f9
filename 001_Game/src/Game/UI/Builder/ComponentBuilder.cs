/*
 * Turns a GameObject tree that mirrors a JSON layout description into working UI by attaching
 * component scripts to the existing nodes. The static constructor registers one shared instance of
 * each builder in two tables: one keyed by node name for special nodes, and one keyed by node
 * type. ContainerBuilder walks the "children" array and pairs each entry with the child transform
 * at the same index. It picks a builder by name first, then by type, and falls back to the
 * Container builder. Composite builders build their children first, then reshape the hierarchy,
 * for example by inserting a handle area or moving content under a mask, and only then add their
 * own component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Game.UI.UIComponent;

namespace Game.UI.Builder {
    /// <summary>
    /// Base of every builder: Type is the key it is registered under, and Build decorates an
    /// already existing node from its JSON entry.
    /// </summary>
    public abstract class ComponentBuilder {
        /// <summary>
        /// Shared by all builders and filled once by the static constructor. It is keyed by a
        /// node's "type" string.
        /// </summary>
        public static Dictionary<string, ComponentBuilder> typeBuilderDict = new Dictionary<string, ComponentBuilder>();
        /// <summary>
        /// Keyed by a node's "name" string and consulted before the type table, so a name match
        /// wins even when the node also has a registered type.
        /// </summary>
        public static Dictionary<string, ComponentBuilder> specificBuilderDict = new Dictionary<string, ComponentBuilder>();
        public abstract string Type { get; }

        /// <summary>
        /// The go node must already hold its children in the same order as the entries of
        /// data["children"]. The interactable flag decides whether input components such as KButton
        /// are attached.
        /// </summary>
        public abstract void Build(GameObject go, JsonData data, bool interactable);
        
        /// <summary>
        /// Runs once, before the first use of ComponentBuilder. Dictionary.Add throws on a repeated
        /// key, so two builders with the same Type would make type initialization fail. Each
        /// registered instance is reused for every node of its kind, so builder fields keep values
        /// from the latest Build call.
        /// </summary>
        static ComponentBuilder() {
            // Builders added here are looked up by node name rather than by node type.
            AddSpecificBuilder(new MaskBuilder());
            AddSpecificBuilder(new TopLeftContainerBuilder());
            AddSpecificBuilder(new TopRightContainerBuilder());
            AddSpecificBuilder(new BottomLeftContainerBuilder());
            AddSpecificBuilder(new BottomRightContainerBuilder());
            AddTypeBuilder(new LabelBuilder());
            AddTypeBuilder(new InputBuilder());
            AddTypeBuilder(new ImageBuilder());
            AddTypeBuilder(new ScaleImageBuilder());
            AddTypeBuilder(new ContainerBuilder());
            AddTypeBuilder(new ButtonBuilder());
            AddTypeBuilder(new ColorTintButtonBuilder());
            AddTypeBuilder(new ToggleBuilder());
            AddTypeBuilder(new ToggleGroupBuilder());
            AddTypeBuilder(new SliderBuilder());
            AddTypeBuilder(new ListBuilder());
            AddTypeBuilder(new HScrollbarBuilder());
            AddTypeBuilder(new VScrollbarBuilder());
            AddTypeBuilder(new ScrollViewBuilder());
            AddTypeBuilder(new ScrollPageBuilder());
            AddTypeBuilder(new ProgressBarBuilder());
        }

        /// <summary>
        /// Can also be called from outside to register extra builders. A Type that is already
        /// registered throws.
        /// </summary>
        public static void AddTypeBuilder(ComponentBuilder builder) {
            typeBuilderDict.Add(builder.Type, builder);
        }

        public static void AddSpecificBuilder(ComponentBuilder builder) {
            specificBuilderDict.Add(builder.Type, builder);
        }
        
        /// <summary>
        /// Anchors and pivot are both set to the parent's top-left, so (x, y) is the offset of this
        /// node's top-left corner from the parent's top-left, with y negative going down. For
        /// example, (10, -20, 100, 0) gives a zero-height strip 100 wide, 10 right and 20 down.
        /// </summary>
        protected GameObject CreateGameObject(GameObject parent, string name, float x, float y, float w, float h) {
            GameObject ret = new GameObject(name);
            ret.transform.parent = parent.transform;
            RectTransform rect = ret.AddComponent<RectTransform>();
            rect.pivot = new Vector2(0f, 1f);
            rect.anchorMin = new Vector2(0f, 1f);
            rect.anchorMax = new Vector2(0f, 1f);
            rect.anchoredPosition = new Vector2(x, y);
            rect.sizeDelta = new Vector2(w, h);
            return ret;
        }
        
        /// <summary>
        /// Copies only anchoredPosition and sizeDelta from rect. The new node always gets top-left
        /// anchors and pivot, whatever rect uses.
        /// </summary>
        protected GameObject CreateGameObject(GameObject parent, string name, RectTransform rect) {
            GameObject ret = new GameObject(name);
            ret.transform.parent = parent.transform;
            RectTransform currentRect = ret.AddComponent<RectTransform>();
            currentRect.pivot = new Vector2(0f, 1f);
            currentRect.anchorMin = new Vector2(0f, 1f);
            currentRect.anchorMax = new Vector2(0f, 1f);
            currentRect.anchoredPosition = rect.anchoredPosition;
            currentRect.sizeDelta = rect.sizeDelta;
            return ret;
        }

        /// <summary>
        /// SetParent keeps the child's world position by default, so it stays where it was on
        /// screen while its local position is recomputed under the new parent. A null parent leaves
        /// the child untouched.
        /// </summary>
        protected void AttachToParent(GameObject child, GameObject parent) {
            if (parent != null) {
                child.transform.SetParent(parent.transform);
            }
        }
    }

    public class ContainerBuilder: ComponentBuilder {
        public override string Type {
            get {
                return "Container";
            }
        }
        
        /// <summary>
        /// Children receive the same interactable flag as the container, and KContainer is added
        /// only after all of them are built.
        /// </summary>
        public override void Build(GameObject go, JsonData data, bool interactable) {
            BuildChildren(go, data, interactable);
            KContainer container = go.AddComponent<KContainer>();
        }

        /// <summary>
        /// Child i of the node is paired with JSON entry i, so the hierarchy order must match the
        /// JSON order. GetChild throws if the node has fewer children than entries.
        /// </summary>
        protected virtual void BuildChildren(GameObject parent, JsonData data, bool childInteractable) {
            JsonData children = data["children"];
            for (int i = 0; i < children.Count; i ++) {
                GameObject child = parent.transform.GetChild(i).gameObject;
                JsonData childData = children[i];
                ComponentBuilder builder = GetBuilder((string)childData["name"], (string)childData["type"]);
                builder.Build(child, childData, childInteractable);
            }
        }

        /// <summary>
        /// Example: name "mask" with a specific builder registered under it resolves to that
        /// builder even if its type is "Image". An unregistered type such as "Foo" falls back to
        /// the Container builder, which then recurses into the node's children.
        /// </summary>
        protected ComponentBuilder GetBuilder(string name, string type) {
            if (specificBuilderDict.ContainsKey(name)) {
                return specificBuilderDict[name];
            } else if (typeBuilderDict.ContainsKey(type)) {
                return typeBuilderDict[type];
            } else return typeBuilderDict["Container"];
        }
    }
    
    public class ButtonBuilder: ContainerBuilder {
        public override string Type {
            get {
                return "Button";
            }
        }
        /// <summary>
        /// Children are always built non-interactable, so buttons nested inside a button get no
        /// KButton of their own. KButtonStateFacade is added in every case, but KButton only when
        /// interactable.
        /// </summary>
        public override void Build(GameObject go, JsonData data, bool interactable) {
            BuildChildren(go, data, false);
            go.AddComponent<KButtonStateFacade>();
            if (interactable) {
                go.AddComponent<KButton>();
            }
        }
    }
    
    public class ColorTintButtonBuilder: ContainerBuilder {
        public override string Type {
            get {
                return "ColorTintButton";
            }
        }
        /// <summary>
        /// Only Label children go through a builder. Image and ScaleImage children get
        /// ColorTintSelectable instead of a StateImage, and children of any other type are not
        /// built.
        /// </summary>
        public override void Build(GameObject go, JsonData data, bool interactable) {
            BuildLabelChildren(go, data);
            BuildImageChildren(go, data);
            AddHitArea(go);
            go.AddComponent<KButtonStateFacade>();
            if (interactable) {
                go.AddComponent<KButton>();
            }
        }

        private void BuildLabelChildren(GameObject parent, JsonData data) {
            JsonData children = data["children"];
            for (int i = 0; i < children.Count; i ++) {
                GameObject child = parent.transform.GetChild(i).gameObject;
                JsonData childData = children[i];
                string childName = (string)childData["name"];
                string childType = (string)childData["type"];
                // Labels inside the button are built non-interactable.
                if (childType == "Label") {
                    ComponentBuilder builder = GetBuilder(childName, childType);
                    builder.Build(child, childData, false);
                }
            }
        }

        private void BuildImageChildren(GameObject parent, JsonData data) {
            JsonData children = data["children"];
            for (int i = 0; i < children.Count; i ++) {
                GameObject child = parent.transform.GetChild(i).gameObject;
                JsonData childData = children[i];
                string childName = (string)childData["name"];
                string childType = (string)childData["type"];
                if (childType == "Image" || childType == "ScaleImage") {
                    child.AddComponent<ColorTintSelectable>();
                }
            }
        }

        private void AddHitArea(GameObject go) {
            // Looks for a child named "hitArea". If none is found, the button gets no
            // KButtonHitArea.
            Transform hitAreaTransform = go.transform.FindChild("hitArea");
            if (hitAreaTransform != null) {
                hitAreaTransform.gameObject.AddComponent<KButtonHitArea>();
            }
        }
    }


    public class HScrollbarBuilder: ContainerBuilder {
        /// <summary>
        /// Restructure fills these fields and AddScrollbarComponent reads them within the same
        /// Build call.
        /// </summary>
        private GameObject _handleGo;
        private RectTransform _handleRect;
        private GameObject _handleAreaGo;
        private GameObject _fillGo;
        private RectTransform _fillRect;
        
        public override string Type {
            get {
                return "HScrollbar";
            }
        }
        /// <summary>
        /// Children are built first so that "handle" and "fill" exist. The handle is then moved
        /// under a new handle area before KHScrollbar is wired to it.
        /// </summary>
        public override void Build(GameObject go, JsonData data, bool interactable) {
            BuildChildren(go, data, false);
            Restructure(go);
            AddScrollbarComponent(go);
        }

        /// <summary>
        /// Builds a zero-height "handleArea" that starts half a handle width in from fill's left
        /// edge, sits at fill's vertical middle, and is one handle width narrower than fill.
        /// Example: fill at (0, 0) sized 200x20 with a 40x20 handle gives an area at (20, -10) with
        /// width 160, so the handle's centre travels from 20 to 180 and the handle stays within
        /// fill.
        /// </summary>
        private void Restructure(GameObject go) {
            _handleGo = KComponentUtil.GetChild(go, "handle");
            _handleRect = _handleGo.GetComponent<RectTransform>();
            _fillGo = KComponentUtil.GetChild(go, "fill");
            _fillRect = _fillGo.GetComponent<RectTransform>();
            float x = _fillRect.anchoredPosition.x + _handleRect.sizeDelta.x * 0.5f;
            float y = _fillRect.anchoredPosition.y - _fillRect.sizeDelta.y * 0.5f;
            float w = _fillRect.sizeDelta.x - _handleRect.sizeDelta.x;
            float h = 0f;
            _handleAreaGo = CreateGameObject(go, "handleArea", x, y, w, h);
            // The handle becomes a child of the handle area and keeps its world position.
            AttachToParent(_handleGo, _handleAreaGo);
        }

        /// <summary>
        /// Direction LeftToRight makes the handle move along the x axis. The handle is re-pivoted
        /// to its centre and its height delta zeroed, while its width is kept.
        /// </summary>
        private void AddScrollbarComponent(GameObject go) {
            KHScrollbar scrollbar = go.AddComponent<KHScrollbar>();
            scrollbar.direction = Scrollbar.Direction.LeftToRight;
            scrollbar.handleRect = _handleRect;
            scrollbar.handleRect.pivot = new Vector2(0.5f, 0.5f);
            scrollbar.handleRect.anchoredPosition = new Vector2(0f, _handleRect.sizeDelta.y * 0.5f);
            scrollbar.handleRect.sizeDelta = new Vector2(_handleRect.sizeDelta.x, 0f);
        }
    }

    public class ImageBuilder: ComponentBuilder {
        public override string Type {
            get {
                return "Image";
            }
        }
        
        /// <summary>
        /// Uses neither data nor interactable: it visits each direct child, then adds StateImage to
        /// the node itself.
        /// </summary>
        public override void Build(GameObject go, JsonData data, bool interactable) {
            int count = go.transform.childCount;
            for (int i = 0; i < count; i++) {
                GameObject child = go.transform.GetChild(i).gameObject;
                AssembleImage(child);
            }
            StateImage image = go.AddComponent<StateImage>();
        }
        
        private void AssembleImage(GameObject go) {
            Image image = go.GetComponent<Image>();
            if (image == null) {
                return;
            }
        }
    }

    /// <summary>
    /// Inherits ImageBuilder's Build unchanged, so ScaleImage nodes are decorated exactly like
    /// Image nodes.
    /// </summary>
    public class ScaleImageBuilder: ImageBuilder {
        public override string Type {
            get {
                return "ScaleImage";
            }
        }
    }
    
    public class InputBuilder: ContainerBuilder {
        public override string Type {
            get {
                return "Input";
            }
        }

        /// <summary>
        /// Takes the first Text on the node or its descendants, and throws if there is none. With
        /// pivot at centre and position (w/2, -h/2), the text's top-left corner lands at its
        /// parent's top-left when its anchors are top-left. Example: 200x30 gives (100, -15).
        /// </summary>
        public override void Build(GameObject go, JsonData data, bool interactable) {
            BuildChildren(go, data, false);
            Text text = go.GetComponentInChildren<Text>();
            RectTransform textRect = text.GetComponent<RectTransform>();
            textRect.pivot = new Vector2(0.5f, 0.5f);
            textRect.anchoredPosition = new Vector2(textRect.sizeDelta.x * 0.5f, - textRect.sizeDelta.y * 0.5f);
            // The lazy pattern removes each tag separately, so "<b>Name</b>" becomes "Name". Rich
            // text is switched off so the field edits plain characters only.
            System.Text.RegularExpressions.Regex Rx = new System.Text.RegularExpressions.Regex("<.*?>");
            text.supportRichText = false;
            text.text = Rx.Replace(text.text, "");
            InputField field = go.AddComponent<InputField>();
            field.transition = Selectable.Transition.None;
            // The text component is assigned before field.text, so the stripped content is shown
            // as the field's initial value.
            field.textComponent = text;
            field.text = text.text;
        }
    }
    
    public class LabelBuilder: ComponentBuilder {
        public override string Type {
            get {
                return "Label";
            }
        }
        
        /// <summary>
        /// Works like ImageBuilder: direct children are visited, then StateText is added to the
        /// node.
        /// </summary>
        public override void Build(GameObject go, JsonData data, bool interactable) {
            int count = go.transform.childCount;
            for (int i = 0; i < count; i++) {
                GameObject child = go.transform.GetChild(i).gameObject;
                AssembleFont(child);
            }
            StateText text = go.AddComponent<StateText>();
        }
        
        private void AssembleFont(GameObject go) {
            Text text = go.GetComponent<Text>();
            if (text == null) {
                return;
            }
        }
    }
    
    public class ListBuilder: ContainerBuilder {
        public override string Type {
            get {
                return "List";
            }
        }

        /// <summary>
        /// Children are built interactable whatever the flag says. KList's Awake expects a child
        /// named "item" to act as the template.
        /// </summary>
        public override void Build(GameObject go, JsonData data, bool interactable) {
            BuildChildren(go, data, true);
            go.AddComponent<KList>();
        }
    }

    public class ProgressBarBuilder: ContainerBuilder {
        public override string Type {
            get {
                return "ProgressBar";
            }
        }

        /// <summary>
        /// Children are built interactable, and bar images get resizers before KProgressBar is
        /// added.
        /// </summary>
        public override void Build(GameObject go, JsonData data, bool interactable) {
            BuildChildren(go, data, true);
            AddImageResizer(go);
            go.AddComponent<KProgressBar>();
        }

        protected void AddImageResizer(GameObject go) {
            // Needs a direct child named "Image_bar", otherwise .gameObject throws. Every direct
            // child of it receives an ImageResizer.
            GameObject barImgGo = go.transform.Find("Image_bar").gameObject;
            int count = barImgGo.transform.childCount;
            for (int i = 0; i < count; i++) {
                GameObject child = barImgGo.transform.GetChild(i).gameObject;
                child.AddComponent<ImageResizer>();
            }
        }
    }

    public class ScrollPageBuilder: ContainerBuilder {
        public override string Type {
            get {
                return "ScrollPage";
            }
        }
        public override void Build(GameObject go, JsonData data, bool interactable) {
            BuildChildren(go, data, true);
            Restructure(go);
            AddScrollPageComponent(go);
        }

        /// <summary>
        /// "content" is moved under "mask", placed at the mask's top-left and always resized to the
        /// mask's size.
        /// </summary>
        private void Restructure(GameObject go) {
            GameObject maskGo = KComponentUtil.GetChild(go, "mask");
            RectTransform maskRect = maskGo.GetComponent<RectTransform>();
            GameObject contentGo = KComponentUtil.GetChild(go, "content");
            AttachToParent(contentGo, maskGo);
            RectTransform contentRect = contentGo.GetComponent<RectTransform>();
            contentRect.anchoredPosition = new Vector2(0f, 0f);
            contentRect.sizeDelta = maskRect.sizeDelta;
        }

        /// <summary>
        /// "arrow" and "pager" are optional and skipped when absent. KScrollPage is added after
        /// them.
        /// </summary>
        private void AddScrollPageComponent(GameObject go) {
            GameObject arrowGo = KComponentUtil.GetChild(go, "arrow");
            if (arrowGo != null) {
                arrowGo.AddComponent<ScrollPageArrow>();
            }
            GameObject pagerGo = KComponentUtil.GetChild(go, "pager");
            if (pagerGo != null) {
                pagerGo.AddComponent<ScrollPageDisplay>();
            }
            KScrollPage page = go.AddComponent<KScrollPage>();
        }
    }
    
    public class ScrollViewBuilder: ContainerBuilder {
        public override string Type {
            get {
                return "ScrollView";
            }
        }
        public override void Build(GameObject go, JsonData data, bool interactable) {
            BuildChildren(go, data, true);
            Restructure(go);
            AddScrollViewComponent(go);
        }

        /// <summary>
        /// Set by Restructure in the current Build call, on the shared builder instance.
        /// </summary>
        private GameObject _maskGo;
        private GameObject _contentGo;
        /// <summary>
        /// Unlike ScrollPage, a content size that is already set is kept, and only a zero size is
        /// replaced by the mask size. The mask must already carry a ScrollRect or the following
        /// lines throw. Each scroll axis is enabled only when the matching scrollbar child, built
        /// earlier by BuildChildren, carries its scrollbar component.
        /// </summary>
        private void Restructure(GameObject go) {
            _maskGo = KComponentUtil.GetChild(go, "mask");
            RectTransform maskRect = _maskGo.GetComponent<RectTransform>();
            _contentGo = KComponentUtil.GetChild(go, "content");
            AttachToParent(_contentGo, _maskGo);
            RectTransform contentRect = _contentGo.GetComponent<RectTransform>();
            contentRect.anchoredPosition = new Vector2(0f, 0f);
            if (contentRect.sizeDelta == Vector2.zero) {
                contentRect.sizeDelta = maskRect.sizeDelta;
            }
            ScrollRect scroll = _maskGo.GetComponent<ScrollRect>();
            scroll.content = contentRect;
            scroll.horizontal = false;
            scroll.vertical = false;
            KHScrollbar hScrollbar = KComponentUtil.GetChildComponent<KHScrollbar>(go, "hScrollbar");
            if (hScrollbar != null) {
                scroll.horizontalScrollbar = hScrollbar;
                scroll.horizontal = true;
            }
            KVScrollbar vScrollbar = KComponentUtil.GetChildComponent<KVScrollbar>(go, "vScrollbar");
            if (vScrollbar != null) {
                scroll.verticalScrollbar = vScrollbar;
                scroll.vertical = true;
            }
        }

        private void AddScrollViewComponent(GameObject go) {
            GameObject arrowGo = KComponentUtil.GetChild(go, "arrow");
            if (arrowGo != null) {
                arrowGo.AddComponent<ScrollViewArrow>();
            }
            KScrollView view = go.AddComponent<KScrollView>();
        }
    }
}
