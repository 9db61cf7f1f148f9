/*
 * Turns one string into a laid-out block of lines. It splits the string into text and picture
 * elements around matches of a pattern, feeds them element by element into lines no wider than
 * Width, then stacks the lines and sizes the block. Everything runs inside the constructor in a
 * fixed order: tag check, root object, parsing, line filling, layout and sizing. Open rich-text
 * tags are tracked by one HtmlHelper shared by the parser and every text fragment of the block.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.TexbelleRo
{
    public class TextBlock
    {
        protected Queue<ContentElement> _elementQueue;
        protected ContentElement _currentElement;
        protected List<TextLine> _lineList;

        public string Content { get; private set; }
        public Regex GraphicPattern { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }
        public FontData FontData { get; private set; }
        public Color FontColor { get; private set; }
        public HtmlHelper HtmlHelper { get; private set; }
        public GameObject GameObject { get; private set; }

        public TextBlock(string content, Regex graphicPattern, float width, FontData fontData, Color fontColor)
        {
            Content = content;
            GraphicPattern = graphicPattern;
            Width = width;
            FontData = fontData;
            FontColor = fontColor;

            // The text generator settings are static and shared by all TextElements, so they must
            // be set before any element is populated; the last block constructed sets them for all
            // elements.
            TextElement.UpdateTextGenerator(fontData, fontColor);

            HtmlHelper = new HtmlHelper();
            _lineList = new List<TextLine>();
            Build();
        }

        private void Build()
        {
            if(FontData.richText)
            {
                if(!HtmlHelper.Validate(Content))
                {
                    Logger.LogError("Html validation failed!!");
                }
            }
            CreateGameObject();
            ParseContent();
            ShowContent();
            // UpdateBlockSize reads the Height that the layout in ShowContent computes, so it
            // comes last.
            UpdateBlockSize();
        }

        private void CreateGameObject()
        {
            GameObject = new GameObject(GetGameObjectName());
            GameObjectHelper.AddTopLeftRectTransform(GameObject, Vector2.zero, Vector2.zero);
        }

        protected virtual string GetGameObjectName()
        {
            string nameFormat = "textBlock_{0}";
            int index = _index++;
            return string.Format(nameFormat, index.ToString());
        }

        private void ParseContent()
        { 
            _elementQueue = new Queue<ContentElement>();
            var startIndex = 0;
            // Each pass queues the plain text before the next match and then the match itself, so
            // one match in the middle yields text, graphic, text.
            while(GraphicPattern.IsMatch(Content, startIndex))
            {
                var graphicMatch = GraphicPattern.Match(Content, startIndex);
                var match = graphicMatch.Value;
                var matchStartIndex = graphicMatch.Index;
                var normalTextElementContent = Content.Substring(startIndex, matchStartIndex - startIndex);
                if (normalTextElementContent.Length > 0)
                {
                    //Rest of normal text that doesn't match the Regex.
                    _elementQueue.Enqueue(CreateTextElement(normalTextElementContent));
                }
                _elementQueue.Enqueue(CreateGraphicElement(match));
                startIndex = matchStartIndex + match.Length;
            }
            //Remain normal text that don't match the Regex.
            var content = Content.Substring(startIndex);
            // The tail is queued even when it is empty; an empty TextElement counts as finished at
            // once.
            _elementQueue.Enqueue(CreateTextElement(content));
        }

        protected virtual TextElement CreateTextElement(string elementContent)
        {
            // Each text piece is wrapped so that its tags balance on their own: tags carried in
            // from earlier text are reopened in front, and tags still open at its end are closed
            // behind. For "<b>ab", a picture, then "cd</b>", the pieces become "<b>ab</b>" and
            // "<b>cd</b>".
            var leftTag = HtmlHelper.GetLeftTag();
            HtmlHelper.UpdateTagMatchStack(elementContent);
            var rightTag = HtmlHelper.GetRightTag();
            elementContent = leftTag + elementContent + rightTag;
            return new TextElement(elementContent, this);
        }

        protected virtual GraphicElement CreateGraphicElement(string elementContent)
        {
            return new GraphicElement(elementContent, this);
        }

        protected virtual void ShowContent()
        {
            for (TextLine line = CreateTextLine(null, Width); line != null; line = CreateTextLine(line, Width))
            {
                _lineList.Add(line);
            }
            DoLineListLayout();
        }

        protected virtual TextLine CreateTextLine(TextLine previousLine, float width)
        {
            if(GetCurrentElement() == null)
            {
                return null;
            }

            var currentLine = new TextLine(this, Width);
            // A line keeps taking fragments until a call yields none, either because the current
            // element has no piece that fits or because no element is left. An element that
            // finishes mid-line lets the next element continue on the same line.
            var result = currentLine.CreateFragment(GetCurrentElement());
            while(result != null)
            {
                result = currentLine.CreateFragment(GetCurrentElement());
            }
            GameObjectHelper.AddToParent(currentLine.GameObject, GameObject);
            return currentLine;
        }

        private ContentElement  GetCurrentElement()
        {
 	        // The next element is dequeued and populated only when the current one is done and
 	        // more remain, so each TextElement fills the shared generator right before it is cut.
 	        // An unfinished element is returned again so that a new line resumes it, and null
 	        // means everything is placed.
 	        if(_currentElement == null || (_currentElement.IsFinished && _elementQueue.Count > 0))
            {
                _currentElement = _elementQueue.Dequeue();
                _currentElement.PopulateContent();
                return _currentElement;
            }
            if(!_currentElement.IsFinished)
            {
                return _currentElement;
            }
            return null;
        }

        private void UpdateBlockSize()
        {
            var rect = GameObject.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(Width, Height);
        }

        protected virtual void DoLineListLayout()
        {
            // Lines are placed from the top-left going down: with fontSize 20, lines sit at y -10,
            // -40 and -70, and Height grows by 30 per line, 90 in all.
            var position = new Vector2(0, -0.5f * FontData.fontSize);
            Height = 0;
            foreach (var line in _lineList)
            {
                var rect = line.GameObject.GetComponent<RectTransform>();
                rect.anchoredPosition = position;
                //Compute the position of next line: Y-axis offset = half fontSize + current line's Height + half fontSize
                position = new Vector2(0, position.y - line.Height - 0.5f * FontData.fontSize);
                Height += 1.5f * line.Height;
            }
        }

        private static int _index = 0;
    }
}
