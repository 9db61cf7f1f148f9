/*
 * Text element that is cut into width-limited Text fragments. The static TextGenerator is filled
 * with this element's string when it becomes current. Its per-character widths and quads decide
 * how many characters fit, and a read position moves forward with each fragment until the whole
 * string is used. In rich text mode each fragment is wrapped with the tags open at its start and
 * end, taken from the block's shared HtmlHelper.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.TexbelleRo
{
     public class TextElement : ContentElement
    {
        private static int _index = 0;
        private static TextGenerationSettings _textGenerationSettings = new TextGenerationSettings();
        private static TextGenerator _textGenerator = new TextGenerator();

        private int _elementIndex = 0;
        private int _lastCharIndex = 0;
        private int _fragmentIndex = 0;

        private string _fragmentContent;
        private float _fragmentWidth;

        public static void UpdateTextGenerator(FontData fontData, Color fontColor)
        {
            _textGenerationSettings.textAnchor = fontData.alignment;
            _textGenerationSettings.color = fontColor;
            _textGenerationSettings.pivot = new Vector2(0f, 1f);
            _textGenerationSettings.richText = fontData.richText;
            _textGenerationSettings.font = fontData.font;
            _textGenerationSettings.fontSize = fontData.fontSize;
            _textGenerationSettings.fontStyle = fontData.fontStyle;
            _textGenerationSettings.horizontalOverflow = HorizontalWrapMode.Wrap;
            _textGenerationSettings.verticalOverflow = VerticalWrapMode.Truncate;
            _textGenerationSettings.generateOutOfBounds = true;
            _textGenerationSettings.lineSpacing = fontData.lineSpacing;
            // Extents are unbounded in width and one line high, so the string is measured on a
            // single line, and generateOutOfBounds above keeps geometry for glyphs outside them.
            _textGenerationSettings.generationExtents = new Vector2(int.MaxValue, fontData.fontSize * (1.0f + _textGenerationSettings.lineSpacing));
        }

        public TextElement(string elementContent, TextBlock textBlock) : base(elementContent, textBlock)
        {
            _elementIndex = _index++;
            _lastCharIndex = 0;
        }

        public override void PopulateContent()
        {
            // This overwrites the shared generator's data, so only the element being cut may rely
            // on it.
            if(!_textGenerator.Populate(Content, _textGenerationSettings))
            {
                Logger.LogError(string.Format("Populate content {0} error!!", Content));
            }
        }

        public override GameObject GetFragment(float availableWidth)
        {
            DigestContent(availableWidth);
            // Null when not even one character fits, which ends the current line.
            if(null == _fragmentContent)
            {
                return null;
            }

            var go = new GameObject(GetFragmentName());
            GameObjectHelper.AddTopLeftRectTransform(go, GetFragmentPostion(), GetFragmentSize());
            AddFragmentTextComponent(go);
            return go;
        }
        
        protected override string GetFragmentName()
        {
            string formatString = "textFragment_{0}_{1}";
            string elementIndex = _elementIndex.ToString();
            int fragmentIndex = _fragmentIndex++;
            return string.Format(formatString, elementIndex.ToString(), fragmentIndex.ToString());
        }

        protected override Vector2 GetFragmentPostion()
        {
            return Vector2.zero;
        }

        protected override Vector2 GetFragmentSize()
        {
            // Height is the font size, the same as TextLine.Height.
            return new Vector2(_fragmentWidth, _textGenerationSettings.fontSize);
        }

        protected virtual void AddFragmentTextComponent(GameObject go)
        {
            var text = go.AddComponent<Text>();
            text.alignment = _textGenerationSettings.textAnchor;
            text.color = _textGenerationSettings.color;
            text.font = _textGenerationSettings.font;
            text.fontSize = _textGenerationSettings.fontSize;
            text.fontStyle = _textGenerationSettings.fontStyle;
            text.lineSpacing = _textGenerationSettings.lineSpacing;
            text.supportRichText = _textGenerationSettings.richText;
            string leftTag = string.Empty;
            string rightTag = string.Empty;
            if(_textGenerationSettings.richText)
            {
                // Fragments must be built in reading order because each one moves the shared tag
                // stack: "<b>ab" becomes "<b>ab</b>", and a following "cd</b>" becomes
                // "<b>cd</b>".
                leftTag = TextBlock.HtmlHelper.GetLeftTag();
                TextBlock.HtmlHelper.UpdateTagMatchStack(_fragmentContent);
                rightTag = TextBlock.HtmlHelper.GetRightTag();
            }
            text.text = string.Format("{0}{1}{2}", leftTag, _fragmentContent, rightTag);
        }

        protected void DigestContent(float availableWidth)
        {
            _fragmentContent = null;
            _fragmentWidth = 0;
            // Walks from the read position, adding each character's width until the next one would
            // overflow. With availableWidth 30 and 12-wide letters in "abcd", a and b fit (24) and
            // c would make 36, so the fragment is "ab" and reading resumes at c.
            int index = _lastCharIndex;
            while(index < Content.Length && _fragmentWidth < availableWidth)
            {
                if(IsLineBreak(index))
                {
                    //Force the while loop end
                    _fragmentWidth = availableWidth;
                    // A newline ends the fragment and is consumed, but it is cut off the fragment
                    // text below.
                    index++;
                    break;
                }

                if (!IsValidateChar(index))
                {
                    // Characters whose quad has no width stay in the fragment text but add nothing
                    // to its width.
                    index++;
                    continue;
                }
                float charWidth = _textGenerator.characters[index].charWidth;
                // A character wider than the whole block still goes alone on a fresh line.
                if (_fragmentWidth + charWidth > availableWidth && (_fragmentWidth > 0 || availableWidth < TextBlock.Width))
                {
                    break;
                }
                _fragmentWidth += charWidth;
                index++;
            }
            // If nothing was consumed, for example because the first character is wider than the
            // space left, _fragmentContent stays null and the read position does not move.
            if(index == _lastCharIndex)
            {
                return;
            }
            var lineBreakIndex = index;
            if(IsLineBreak(index - 1))
            {
                lineBreakIndex = index - 1;
            }
            _fragmentContent = Content.Substring(_lastCharIndex, lineBreakIndex - _lastCharIndex);
            _lastCharIndex = index;
        }

        private bool IsValidateChar(int index)
        {
            // A space passes before the quad check, so its charWidth is still counted even when
            // its quad has no width.
            if(IsBlank(index))
            {
                return true;
            }
            //Check the TextGenerator recorded character's geometry information to determine if the character is a invalidate char(eg:$, \n etc)
            UIVertex firstVetex = _textGenerator.verts[index * 4];
            UIVertex secondVetex = _textGenerator.verts[index * 4 + 1];
            if(secondVetex.position.x - firstVetex.position.x == 0)
            {
                return false;
            }
            return true;
        }

        private bool IsBlank(int index)
        {
            if(Content.Substring(index, 1) == " ")
            {
                return true;
            }
            return false;
        }

        private bool IsLineBreak(int index)
        {
            if(Content.Substring(index, 1) == "\n")
            {
                return true;
            }
            return false;
        }

        public override bool IsFinished
        {
            get
            {
                // The element is finished once the read position reaches the end, and an empty
                // string is finished from the start.
                return _lastCharIndex == Content.Length;
            }
        }
    }
}
