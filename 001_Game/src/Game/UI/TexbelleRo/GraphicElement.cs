/*
 * Inline picture element that loads a sprite from Resources and emits it as one Image fragment at
 * its texture size, or nothing if the line has too little room left. Returning null while
 * IsFinished stays false makes the line end, so TextBlock offers the same picture to a fresh line,
 * which takes it even when it is wider than the block.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.TexbelleRo
{
    public class GraphicElement : ContentElement
    {
        private int _elementIndex = 0;
        private int _fragmentIndex = 0;
        private bool _isFinished = false;

        protected Sprite Sprite { get; set; }

        public GraphicElement(string content, TextBlock textBlock) : base(content, textBlock)
        {
            // The counter is static, so every graphic element gets a distinct name index.
            _elementIndex = _index++;
        }

        public override void PopulateContent()
        {
            //Content == (Image path)
            var imageName = Content.Substring(1, Content.Length - 2);
            // Content is the whole pattern match, and the substring above drops its first and last
            // characters; the rest names a sprite under Sprite/ in Resources.
            Sprite = Resources.Load<Sprite>("Sprite/" + imageName);
            if(Sprite == null)
            {
                Logger.LogError(string.Format("Error: No [{0}] matched Image found!!", imageName));
            }
            // This is only logged; an image wider than the block sticks out of its fresh line.
            if(GetFragmentSize().x > TextBlock.Width)
            {
                Logger.LogError("The Image width is larger then the TextBlock width!!");
            }
        }

        public override GameObject GetFragment(float availableWidth)
        {
            //the Image width exceeds the rest of width of current TextLine
             if(availableWidth < GetFragmentSize().x && availableWidth < TextBlock.Width) 
            {
                _isFinished = false;
                return null;
            }

            var go = new GameObject(GetFragmentName());
            // Size comes from the sprite's texture rect, so a 32 by 24 rect gives a 32 by 24
            // fragment; TextLine sets the x offset afterwards.
            GameObjectHelper.AddTopLeftRectTransform(go, GetFragmentPostion(), GetFragmentSize());
            AddFragmentImageComponent(go);
            _isFinished = true;
            return go;
        }

        protected virtual void AddFragmentImageComponent(GameObject go)
        {
            var image = go.AddComponent<Image>();
            image.sprite = Sprite;
        }

        protected override string GetFragmentName()
        {
            return string.Format("graphicFragment_{0}_{1}", _elementIndex.ToString(), _fragmentIndex.ToString());
        }

        protected override Vector2 GetFragmentPostion()
        {
            return new Vector2(0, 0);
        }

        protected override Vector2 GetFragmentSize()
        {
            if(Sprite == null)
            {
                return Vector2.zero;
            }
            return new Vector2(Sprite.textureRect.width, Sprite.textureRect.height);
        }

        public override bool IsFinished { get { return _isFinished; } }

        private static int _index = 0;
    }
}
