/*
 * The Text of chat messages. Besides Unity's rich-text tags it understands links,
 * <a href=ARGS>label</a>, and emoticons, <quad name=NAME/>. A link shows as its label; an emoticon
 * takes a square of the font size, drawn by an Image child whose sprite OnSpriteCallBack gives for
 * NAME. A click on a label calls OnClick with ARGS split at commas (ChatModel.OnChatMsgClick reads
 * "sound,ID", "showItem,...", "guildEnter,ID"...). Drags on the text go to scrollRect, so a message
 * list scrolls under the finger. Characters are laid out from the top left as the engine's Text lays
 * them out, wrapping at the rect's width; preferredWidth and preferredHeight measure what shows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RichText : Text, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>Gives the sprite of an emoticon name; GameApp sets SpriteManager.GetSprite.</summary>
    public static Func<string, Sprite> OnSpriteCallBack;

    public Action<string[]> OnClick;
    public ScrollRect scrollRect;
    public Camera canvasCamera;

    private static readonly Regex s_kMarkup = new Regex(@"<a href=([^>]*)>|</a>|<quad name=([^\s/>]+)[^>]*>");
    private const char EMOTICON = '\uE000';     // stands for an emoticon in the shown text

    private class Link
    {
        public int start;
        public int end;
        public string[] args;
    }

    private struct Glyph
    {
        public float x;
        public float width;
        public int line;
    }

    private string m_sParsedText;
    private string m_sShownText = "";
    private List<Link> m_kLinks = new List<Link>();
    private List<string> m_kEmoticonNames = new List<string>();
    private List<Image> m_kEmoticonImages = new List<Image>();
    private string m_sEmoticonsText;

    // The shown text, the links' ranges in it and the emoticon names, parsed again when text changed.
    private void Parse()
    {
        string raw = text;
        if (raw == m_sParsedText)
            return;
        m_sParsedText = raw;
        m_kLinks.Clear();
        m_kEmoticonNames.Clear();
        StringBuilder shown = new StringBuilder();
        Link open = null;
        int last = 0;
        foreach (Match m in s_kMarkup.Matches(raw))
        {
            shown.Append(raw, last, m.Index - last);
            last = m.Index + m.Length;
            if (m.Groups[1].Success)
            {
                open = new Link { start = shown.Length, args = m.Groups[1].Value.Trim('"', '\'').Split(',') };
            }
            else if (m.Groups[2].Success)
            {
                shown.Append(EMOTICON);
                m_kEmoticonNames.Add(m.Groups[2].Value.Trim('"', '\''));
            }
            else if (open != null)
            {
                open.end = shown.Length;
                m_kLinks.Add(open);
                open = null;
            }
        }
        shown.Append(raw, last, raw.Length - last);
        m_sShownText = shown.ToString();
    }

    private float LineHeight
    {
        get { return fontSize * lineSpacing; }
    }

    // Where each shown character goes; wrapping at the rect's width when wrap is set.
    private List<Glyph> Layout(bool wrap, out int lines)
    {
        Parse();
        TextGenerator gen = new TextGenerator();
        gen.Populate(m_sShownText, new TextGenerationSettings { fontSize = fontSize, richText = supportRichText });
        float width = wrap && rectTransform != null ? rectTransform.rect.width : 0f;
        List<Glyph> glyphs = new List<Glyph>(m_sShownText.Length);
        float x = 0f;
        int line = 0;
        for (int i = 0; i < m_sShownText.Length; i++)
        {
            char c = m_sShownText[i];
            float w = c == EMOTICON ? fontSize : gen.characters[i].charWidth;
            if (width > 0f && x > 0f && x + w > width)
            {
                x = 0f;
                line++;
            }
            glyphs.Add(new Glyph { x = x, width = w, line = line });
            x += w;
            if (c == '\n')
            {
                x = 0f;
                line++;
            }
        }
        lines = line + 1;
        return glyphs;
    }

    public new float preferredWidth
    {
        get
        {
            int lines;
            float width = 0f;
            foreach (Glyph g in Layout(false, out lines))
                width = Mathf.Max(width, g.x + g.width);
            return width;
        }
    }

    public new float preferredHeight
    {
        get
        {
            int lines;
            Layout(true, out lines);
            return lines * LineHeight;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick == null || rectTransform == null)
            return;
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, canvasCamera, out local);
        Rect r = rectTransform.rect;
        float x = local.x - r.x;
        int line = Mathf.FloorToInt((r.y + r.height - local.y) / LineHeight);
        int lines;
        List<Glyph> glyphs = Layout(true, out lines);
        for (int i = 0; i < glyphs.Count; i++)
        {
            if (glyphs[i].line != line || x < glyphs[i].x || x >= glyphs[i].x + glyphs[i].width)
                continue;
            foreach (Link link in m_kLinks)
            {
                if (i >= link.start && i < link.end)
                {
                    OnClick(link.args);
                    return;
                }
            }
            return;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (scrollRect != null)
            scrollRect.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (scrollRect != null)
            scrollRect.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (scrollRect != null)
            scrollRect.OnEndDrag(eventData);
    }

    // Puts an Image child over each emoticon square once the text has changed.
    void LateUpdate()
    {
        if (text == m_sEmoticonsText)
            return;
        m_sEmoticonsText = text;
        int lines;
        List<Glyph> glyphs = Layout(true, out lines);
        int count = 0;
        for (int i = 0; i < m_sShownText.Length; i++)
        {
            if (m_sShownText[i] != EMOTICON)
                continue;
            Image image = EmoticonImage(count);
            RectTransform trans = image.rectTransform;
            trans.anchorMin = trans.anchorMax = trans.pivot = new Vector2(0f, 1f);
            trans.anchoredPosition = new Vector2(glyphs[i].x, -glyphs[i].line * LineHeight);
            trans.sizeDelta = new Vector2(fontSize, fontSize);
            image.sprite = OnSpriteCallBack != null ? OnSpriteCallBack(m_kEmoticonNames[count]) : null;
            count++;
        }
        for (int i = count; i < m_kEmoticonImages.Count; i++)
            m_kEmoticonImages[i].gameObject.SetActive(false);
    }

    private Image EmoticonImage(int index)
    {
        if (index < m_kEmoticonImages.Count)
        {
            m_kEmoticonImages[index].gameObject.SetActive(true);
            return m_kEmoticonImages[index];
        }
        GameObject go = new GameObject("emoticon" + index);
        go.transform.SetParent(transform, false);
        Image image = go.AddComponent<Image>();
        m_kEmoticonImages.Add(image);
        return image;
    }
}
