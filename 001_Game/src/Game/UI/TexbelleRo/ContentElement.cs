/*
 * Base for a piece of block content that TextBlock hands to lines. PopulateContent runs once when
 * the element becomes current. GetFragment then cuts the next piece that fits the given width,
 * returning null if none fits, until IsFinished.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.TexbelleRo
{
    public abstract class ContentElement
    {
        public TextBlock TextBlock { get; private set; }
        public string Content { get; private set; }

        public ContentElement(string content, TextBlock textBlock)
        {
            Content = content;
            TextBlock = textBlock;
        }

        public abstract GameObject GetFragment(float availableWidth);
        protected abstract string GetFragmentName();
        public abstract void PopulateContent();

        public abstract bool IsFinished
        {
            get;
        }

        protected abstract Vector2 GetFragmentPostion();
        protected abstract Vector2 GetFragmentSize();
    }
}
