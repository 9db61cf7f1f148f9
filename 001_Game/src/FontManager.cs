/*
 * Loads fonts from Resources into a name-keyed cache once, when the shared instance is first
 * built. Callers then look fonts up by name.
 */
using UnityEngine;
using System.Collections.Generic;


public class FontManager
{
    private static FontManager instance;
    public static FontManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FontManager();
            }
            return instance;
        }
    }

    public static FontManager GetInstance()
    {
        return Instance;
    }


    private Dictionary<string, object> m_kFonts = null;

    public FontManager()
    {
        GetObject();
    }

    /// <summary>
    /// 获得字体
    /// </summary>
    /// <param name="fontName"></param>
    /// <returns></returns>
    public Font GetFont(string fontName)
    {
        if (m_kFonts.ContainsKey(fontName))
        {
            return m_kFonts[fontName] as Font;
        }

        return null;
    }


    public void GetObject()
    {
        // The guard means calling this again never reloads; only the "FZY4JW" entry is ever added.
        if (m_kFonts == null)
        {
            m_kFonts = new Dictionary<string, object>();
            
            // FZY4JW
            m_kFonts["FZY4JW"] = Resources.Load<Font>(GameObjectExt.FONT_FZY4JW_PATH);
        }
    }

    /// <summary>
    /// Unlike GetFont, this uses a direct indexer. It returns whatever Resources.Load gave, which
    /// may be null.
    /// </summary>
    public Font FZY4JW
    {
        get { return m_kFonts["FZY4JW"] as Font;  }
    }    
}
