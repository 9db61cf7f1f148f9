using UnityEngine;

public static class HtmlUtil
{
    /// <summary>Wraps text in a rich-text colour tag, e.g. &lt;color=#ff0000ff&gt;text&lt;/color&gt;.</summary>
    public static string StringDebugColor(string text, Color color)
    {
        Color32 c = color;
        return string.Format("<color=#{0:x2}{1:x2}{2:x2}{3:x2}>{4}</color>", c.r, c.g, c.b, c.a, text);
    }
}
