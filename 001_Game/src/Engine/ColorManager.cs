/*
 * Holds fixed colour tables for game text and turns them into Unity rich-text markup. The
 * constructor fills every table, so any lookup works as soon as the shared instance exists. Money,
 * word and indexed-string colours are stored twice: once as Color values for tinting UI
 * components, and once as hex strings for `<color=...>` tags. Item quality colours are not stored
 * in a table but chosen by a switch. GetColorString rewrites inline codes such as "#L3" and "#R"
 * into opening and closing colour tags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Engine
{
    public class ColorManager
    {
        /// <summary>
        /// Keyed 1 through 8; the string table on the next line holds the same colours as hex, so a
        /// change to one key should be repeated in both.
        /// </summary>
        private Dictionary<int, Color> m_dicMoneyColor;
        private Dictionary<int, string> m_dicMoneyColorOutString;
        /// <summary>
        /// Two tables keyed by two separate enums; a word type has to be added to the table that
        /// matches the enum used in the lookup.
        /// </summary>
        private Dictionary<WordColorOutColor, Color> m_dicWordColorOutColor;
        private Dictionary<WordColorOutString, string> m_dicWordColorOutString;
        /// <summary>
        /// Keys must stay contiguous from 0, because GetColorString walks the indices from Count -
        /// 1 down to 0 and reads each one.
        /// </summary>
        private Dictionary<int, string> m_dicStrColor;



        private static ColorManager instance;
        /// <summary>
        /// Created on first read, and the constructor builds every table, so callers never see a
        /// half-filled lookup.
        /// </summary>
        public static ColorManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ColorManager();
                }
                return instance;
            }
        }

        public static ColorManager GetInstance()
        {
            return Instance;
        }

        public ColorManager()
        {
            initMoneyColor();
            initWordColor();
            initStrColor();
        }
        /// <summary>
        /// The Color values and the hex strings describe the same colours; keys outside 1 to 8 are
        /// not present.
        /// </summary>
        private void initMoneyColor()
        {
            m_dicMoneyColor = new System.Collections.Generic.Dictionary<int, UnityEngine.Color>();
            m_dicMoneyColor[1] 	= new UnityEngine.Color( 0f, 1f, 1f );
		    m_dicMoneyColor[2 ] = new UnityEngine.Color( 0f, 1f, 1f );
		    m_dicMoneyColor[3 ] = new UnityEngine.Color( 1f, 1f, 0f );
		    m_dicMoneyColor[4 ] = new UnityEngine.Color( 0f, 1f, 1f );
		    m_dicMoneyColor[5 ] = new UnityEngine.Color( 0f, 1f, 1f );
		    m_dicMoneyColor[6 ] = new UnityEngine.Color( 0f, 1f, 1f );
		    m_dicMoneyColor[7 ] = new UnityEngine.Color( 0f, 1f, 1f );
		    m_dicMoneyColor[8 ] = new UnityEngine.Color( 0f, 1f, 1f );


            m_dicMoneyColorOutString = new System.Collections.Generic.Dictionary<int, string>();
            m_dicMoneyColorOutString[1] = "#00FFFF";
            m_dicMoneyColorOutString[2] = "#00FFFF";
            m_dicMoneyColorOutString[3] = "#FFFF00";
            m_dicMoneyColorOutString[4] = "#00FFFF";
            m_dicMoneyColorOutString[5] = "#00FFFF";
            m_dicMoneyColorOutString[6] = "#00FFFF";
            m_dicMoneyColorOutString[7] = "#00FFFF";
            m_dicMoneyColorOutString[8] = "#00FFFF";
        }




        /// <summary>
        /// Each entry in the Color table has a hex counterpart in the string table below, under the
        /// matching WordColorOutString value.
        /// </summary>
        private void initWordColor()
        {
            m_dicWordColorOutColor = new System.Collections.Generic.Dictionary<WordColorOutColor, UnityEngine.Color>();
            m_dicWordColorOutColor[(WordColorOutColor.WORLD_CONTENT)      ] = ColorUtil.HexToColor( 0xE46D0AFF );										// 世界内容颜色
            m_dicWordColorOutColor[(WordColorOutColor.TEAM_CONTENT)       ] = ColorUtil.HexToColor( 0x00FFFFFF );										// 小队内容颜色
            m_dicWordColorOutColor[(WordColorOutColor.GUILD_CONTENT)      ] = ColorUtil.HexToColor( 0x00FF00FF );										// 公会内容颜色
            m_dicWordColorOutColor[(WordColorOutColor.MY_TEAM_CONTENT)    ] = ColorUtil.HexToColor( 0x00FFFFFF );										// 战队内容颜色
            m_dicWordColorOutColor[(WordColorOutColor.SYSTEM_CONTENT)     ] = ColorUtil.HexToColor( 0x00FF00FF );										// 系统消息颜色
            m_dicWordColorOutColor[(WordColorOutColor.HYPER_LINK)         ] = new Color             (     1f,     1f,     1f );	// 超链接颜色
            m_dicWordColorOutColor[(WordColorOutColor.CHAT_EDIT)          ] = new Color             (     1f,     1f,     1f );	// 聊天输入框颜色
            m_dicWordColorOutColor[(WordColorOutColor.COMMON_WORD)        ] = new Color             (     1f,     1f,     1f );	// 普通文字颜色
            m_dicWordColorOutColor[(WordColorOutColor.SYS_BROADCAST)      ] = new Color             ( 0.894f, 0.427f, 0.039f );	// 系统广播颜色
            m_dicWordColorOutColor[(WordColorOutColor.INVITE_INFO)        ] = new Color             (     1f,     1f,     0f );	// 邀请消息     #ffff00
            m_dicWordColorOutColor[(WordColorOutColor.GUILD_NAME)         ] = new Color             (     0f,     1f,     0f );	// 公会名字颜色
            m_dicWordColorOutColor[(WordColorOutColor.NPC_NAME)           ] = new Color             (     1f,     0f,     0f );	// NPC 名字颜色 
            m_dicWordColorOutColor[(WordColorOutColor.ITEM_DESC)          ] = new Color             ( 0.720f, 0.890f, 1f     );	// 介绍文字颜色 #b8e3ff
            m_dicWordColorOutColor[(WordColorOutColor.CHAT_PLAYER_NAME)   ] = new Color             (     1f,     1f,     0f );	// 聊天名字颜色 #ffff00


            m_dicWordColorOutString = new System.Collections.Generic.Dictionary<WordColorOutString, string>();
            m_dicWordColorOutString[(WordColorOutString.WOROLD_CONTENT)] = "#E46D0A";										// 世界内容颜色
            m_dicWordColorOutString[(WordColorOutString.TEAM_CONTENT)] = "#00FFFF";										// 小队内容颜色
            m_dicWordColorOutString[(WordColorOutString.GUILD_CONTENT)] = "#00FF00";										// 公会内容颜色
            m_dicWordColorOutString[(WordColorOutString.MY_TEAM_CONTENT)] = "#00FFFF";										// 战队内容颜色
            m_dicWordColorOutString[(WordColorOutString.SYSTEM_CONTENT)] = "#00FF00";										// 系统消息颜色
            m_dicWordColorOutString[(WordColorOutString.HYPER_LINK)] = "#FFFFFF";	// 超链接颜色
            m_dicWordColorOutString[(WordColorOutString.CHAT_EDIT)] = "#FFFFFF";	// 聊天输入框颜色
            m_dicWordColorOutString[(WordColorOutString.COMMON_WORD)] = "#FFFFFF";	// 普通文字颜色
            m_dicWordColorOutString[(WordColorOutString.SYS_BROADCAST)] = "#E46D0A";	// 系统广播颜色
            m_dicWordColorOutString[(WordColorOutString.INVITE_INFO)] = "#FFFF00";	// 邀请消息     #ffff00
            m_dicWordColorOutString[(WordColorOutString.GUILD_NAME)] = "#00FF00";	// 公会名字颜色
            m_dicWordColorOutString[(WordColorOutString.NPC_NAME)] = "#FF0000";	// NPC 名字颜色 
            m_dicWordColorOutString[(WordColorOutString.ITEM_DESC)] = "#B8E3FF";	// 介绍文字颜色 #b8e3ff
            m_dicWordColorOutString[(WordColorOutString.CHAT_PLAYER_NAME)] = "#FFFF00";	// 聊天名字颜色 #ffff00
        }


        /// <summary>
        /// Index 0 and index 12 hold the same value; the indices are the numbers written after "#L"
        /// in text passed to GetColorString.
        /// </summary>
        private void initStrColor()
        {
            m_dicStrColor = new Dictionary<int, string>();
            m_dicStrColor[0] = "#FF0000";
		    m_dicStrColor[1] = "#FFFFFF";														// 白色
		    m_dicStrColor[2] = "#95EA66";														// 浅绿色
		    m_dicStrColor[3] = "#088EFF";														// 蓝色
		    m_dicStrColor[4] = "#A351FF";														// 紫色
		    m_dicStrColor[5] = "#F7D54E";														// 橙色
            m_dicStrColor[6] = "#E93631";														// 红色
            m_dicStrColor[7] = "#FFFF00";														// 黄色
            m_dicStrColor[8] = "#E46D0A";														// 土黄色
            m_dicStrColor[9] = "#00FF00";														// 绿色
            m_dicStrColor[10] = "#00FFFF";														// 浅蓝色
            m_dicStrColor[11] = "#FF00FF";														// 粉红色
            m_dicStrColor[12] = "#FF0000";														// 红色
        }
        /// <summary>
        /// A direct indexer lookup, so an index outside 0 to 12 throws KeyNotFoundException.
        /// </summary>
        public string GetStrColor(int colorIndex)
        {
            return m_dicStrColor[colorIndex];
        }

        public Color GetMoneyColor( int key )
	    {
		    return m_dicMoneyColor.GetValue( key );
	    }

	    /// <summary>
	    /// Throws KeyNotFoundException for any key outside 1 to 8.
	    /// </summary>
	    public string GetMoneyColorOutString( int key    )
	    {
		    return m_dicMoneyColorOutString[ key ];
	    }



        /// <summary>
        /// Qualities 1 to 6 have their own colour; any other value, including 0 or a negative
        /// number, falls through to opaque white.
        /// </summary>
        public Color GetQualityColor(int quality)
	    {
		    switch( quality )
		    {
		    case 1: return new Color( 1, 1, 1, 1 );											// 普通色
		    case 2: return new Color( 0.584f, 0.917f, 0.4f, 1 );		// 绿色
		    case 3: return new Color( 0.0314f, 0.557f, 1, 1 );				// 蓝色
		    case 4: return new Color( 0.639f, 0.318f, 1, 1 );				// 紫色
		    case 5: return new Color( 0.968f, 0.835f, 0.306f, 1 );	// 橙色
		    case 6: return new Color( 0.914f, 0.218f, 0.192f, 1 );	// 红色
		    }
		    return new Color( 1, 1, 1, 1 );
	    }

	    public Color GetQualityColor(QualityType quality)
	    {
		    return GetQualityColor((int)quality);
	    }

	    /// <summary>
	    /// Hex counterparts of GetQualityColor's colours, with the same fallback to white for
	    /// unknown qualities.
	    /// </summary>
	    public string GetQualityColorOutString( int quality )
	    {
		    switch( quality )
		    {
		    case 1: return "#FFFFFF";
		    case 2: return "#95EA66";
		    case 3: return "#088EFF";
		    case 4: return "#A351FF";
		    case 5: return "#F7D54E";
		    case 6: return "#E93631";
		    }
		    return "#FFFFFF";
	    }
	    /// <summary>
	    /// For example, quality 3 and "Sword" give "&lt;color=#088EFF&gt;Sword&lt;/color&gt;".
	    /// </summary>
	    public string GetQualityColorString( int quality, string srcStr )
	    {
		    return GetColorString(srcStr, GetQualityColorOutString(quality));
	    }


        /// <summary>
        /// Throws KeyNotFoundException for an enum value that initWordColor did not add.
        /// </summary>
        public Color GetWordColorOutColor(WordColorOutColor wordType)
	    {
            return m_dicWordColorOutColor[wordType];
	    }

        public string GetWordColorOutString(WordColorOutString wordType)
        {
            return m_dicWordColorOutString[wordType];
        }


        /// <summary>
        /// Converts inline codes into rich text. For example, "#L3Hi#R" becomes
        /// "&lt;color=#088EFF&gt;Hi&lt;/color&gt;". Nothing checks that the codes are balanced.
        /// </summary>
        public string GetColorString(string srcStr)
        {
            StringBuilder str = new StringBuilder(srcStr);
            // Runs from the highest index down because "#L1" is a prefix of "#L10" to "#L12". With
            // "#L12x", replacing "#L1" first would produce the index-1 tag followed by "2x"
            // instead of the index-12 tag.
            for (int colorIndex = m_dicStrColor.Count - 1; colorIndex >= 0; --colorIndex)
		    {
                str = str.Replace("#L" + colorIndex, "<color=" + m_dicStrColor[colorIndex] + ">");
		    }
            str = str.Replace( "#R", "</color>");
            return str.ToString();
        }

        /// <summary>
        /// colorStr is inserted as it is, so it must already be in a form the rich-text parser
        /// accepts, such as "#RRGGBB".
        /// </summary>
        public string GetColorString(string srcStr, string colorStr)
        {
            StringBuilder str = new StringBuilder();
            str.Append("<color=");
            str.Append(colorStr);
            str.Append(">");
            str.Append(srcStr);
            str.Append("</color>");

            return str.ToString();
        }
    }
}
