/*
 * Checks and masks banned words in text. Init loads the banned list once and indexes it into
 * buckets keyed by a normalised first character, each holding the rest of its words; FindFilterMsg
 * walks the input and, wherever a character has a bucket, CheckFilter compares that bucket's tails
 * with the following characters, and matches become asterisks. CanName and CanNameForWarnStr add
 * character checks for names, while FilterMsg and IsFilter do plain substring matching after
 * stripping whitespace. The scan cursor and match flag live in static fields shared by all
 * callers.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Engine;


/// <summary>
/// 敏感词组成员词条
/// </summary>
internal class FilterDic
{
    private List<string> groupList;

    public FilterDic()
    {
        groupList = new List<string>();
    }

    public void Add(string word)
    {
        groupList.Add(word);
    }

    public int Count()
    {
        return groupList.Count;
    }

    public string GetWord(int index)
    {
        return groupList[index];
    }
}

/// <summary>
/// 这是个 用来 过滤 屏蔽字的类
/// 主要功能有，判断还有替换
/// </summary>
public class StringFilterUtil
{
    static string FilterUtilURL = "filters_zh";
    private static Regex _spaceReg;


    public static string[] _filter;
    /// <summary>
    /// m_iCurPos is the input index of the current first character and moves in step with
    /// FindFilterMsg's loop index; CheckFilter walks the following characters with m_iNextPos and
    /// leaves the match length, not counting the first character, in m_iWordlenght.
    /// </summary>
    static int m_iCurPos = 0;
    static int m_iNextPos;
    static string m_sInputStr;
    static int m_iWordlenght;
    /// <summary>
    /// Set to true by FindFilterMsg on any match and never cleared there; CanName and
    /// CanNameForWarnStr reset it before scanning.
    /// </summary>
    static bool m_bFilterWord;


    static bool m_bHasInit = false;    

    /// <summary>
    /// 创建组织敏感词库的表
    /// </summary>
    /// 机制是根据输入的第一个字的编码算出来索引编号，在这个下标下组织一个组单元，[ 一组表示以此下标对应的第一字为字头的的字词]。如果索引下没有组单元，则肯定不存在以此字为字头的敏感词。如果有，在进行更加详细的判断。
    static FilterDic[] m_filterFroup = new FilterDic[65535];

    /// <summary>
    /// The m_bHasInit guard means the list, regex and buckets are built at most once; later calls
    /// return at once.
    /// </summary>
    public static void Init()
    {
        if (m_bHasInit)
        {
            return;
        }
        _spaceReg = new Regex("\\s+");
        _filter = Singleton<DataManager>.Instance.GetObjectSerialize(FilterUtilURL) as string[];
        InitFilterDictionary();
        m_bHasInit = true;
    }

    /// <summary>
    /// 填充 敏感词表
    /// </summary>
    static void InitFilterDictionary()
    {
        List<string> tempList = new List<string>();
        foreach (string str in _filter)
        {
            string word = str;
            string tmp = ToLower(word);
            tempList.Add(tmp);
        }

        Comparison<string> c = delegate(string str1, string str2)
        {
            return str1.Length.CompareTo(str2.Length);
        };
        tempList.Sort(c);

        foreach (string str in tempList)
        {
            string word = str;
            if (word.Length > 0)
            {
                //以第一个字的编码来定位组项
                int loc = word[0];

                //查找该字头引导的组项内容
                FilterDic itemGroup = m_filterFroup[loc];

                //如果为空，表块不存在
                if (itemGroup == null)
                {
                    //实例化并保存这个组块
                    itemGroup = new FilterDic();
                    m_filterFroup[loc] = itemGroup;
                }

                //添加这个字词到组项中
                itemGroup.Add(word.Substring(1));

            }
        }
    }


    /// <summary>
    /// 查找 包含屏蔽词，则替换为*，并改变  m_bFilterWord = true;
    /// 只要是刷选语句就会运行一遍
    /// </summary>
    static public string FindFilterMsg(string inputStr)
    {
        Init();      

        m_iCurPos = 0;
        m_sInputStr = inputStr;

        if (inputStr != string.Empty)
        {
            char[] srcStr = inputStr.ToCharArray();

            
            for (int i = 0; i < inputStr.Length; i++)
            {
                // Lookup uses the normalised character while masking edits srcStr, a copy of the
                // original input, so unmasked characters keep their case.
                int loc = ToLower(inputStr)[i];

                FilterDic itemGroup = m_filterFroup[loc];


                if (itemGroup != null)//如果字头，在本语句中存在
                {
                    //语句提取出来的字，至少会被提取成多少个分组
                    for (int j = 0; j < itemGroup.Count(); j++)
                    {
                        string itemStr = itemGroup.GetWord(j);

                        if (CheckFilter(itemStr))//过滤敏感词
                        {
                            //屏蔽字头（即第一个字设置为*）
                            m_bFilterWord = true;

                            string filterWord = string.Empty;
                            // Masks the first character plus m_iWordlenght following ones; for
                            // example with banned "ab" and input "xAbY", the match at index 1 has
                            // length 1, so indexes 1 and 2 become '*' and the result is "x**Y".
                            for (int k = 0; k < m_iWordlenght + 1; k++)
                            {
                                filterWord += srcStr[k + m_iCurPos].ToString();
                                srcStr[k + m_iCurPos] = '*';
                            }

                            //偏移索引
                            m_iCurPos += m_iWordlenght;

                            //跳过已屏蔽的部分
                            i += m_iWordlenght;

                        }
                    }
                }

                //移动游标
                m_iCurPos++;
            }
            return new String(srcStr);
        }
        else
        {
            return string.Empty;
        }
    }

    //过滤特定词
    static bool CheckFilter(string pStr)
    {
        // Compares each tail character with the next normalised input character; the match fails
        // if the input ends first or any character differs, and on success m_iWordlenght equals
        // the tail length. An empty tail skips the loop and returns true with length 0.
        m_iWordlenght = 0;
        m_iNextPos = m_iCurPos + 1;

        bool bIsFilter = true;
        for (int i = 0; i < pStr.Length; i++)
        {
            if (!(m_iNextPos < m_sInputStr.Length))
            {
                bIsFilter = false;
                break;
            }

            if (m_iNextPos < m_sInputStr.Length && pStr[i] == ToLower(m_sInputStr[m_iNextPos].ToString())[0])
            {
                bIsFilter = true;
            }
            else
            {
                bIsFilter = false;
                break;
            }

            m_iNextPos++;
            m_iWordlenght++;
        }

        return bIsFilter;
    }


    /// <summary>
    /// 判断名字规范
    /// </summary>
    /// <param name="pStrName"></param>
    /// <param name="limitMaxNum"></param>
    /// <param name="limitMinNum"></param>
    /// <returns></returns>
    public static string CanName(string pStrName, int limitMaxNum = 5, int limitMinNum = 2)
    {
        m_bFilterWord = false;
        if (string.IsNullOrEmpty(pStrName))
        {
            QuickTips.ShowRedQuickTips("名字不能为空!");
            return null;
        }
        // Each character must be an ASCII letter, an ASCII digit or in 0x4E00 to 0x9FA5; anything
        // else, such as a space or punctuation, rejects the name before the banned-word scan.
        for (int i = 0; i < pStrName.Length; i++)
        {
            if (!(IsEnglish(pStrName[i]) || IsChinese(pStrName[i]) || IsNumber(pStrName[i])))
            {
                QuickTips.ShowRedQuickTips("名字中包含非法字符!");
                return null;
            }
        }

        string nameStr = FindFilterMsg(pStrName);
        if (m_bFilterWord)
        {
            QuickTips.ShowRedQuickTips("名字中包含敏感词!");
            return null;
        }

        return nameStr;
    }

    /// <summary>
    /// Same checks as CanName, but returns the warning text instead of showing it, so callers get
    /// either a warning or the accepted name as the same string type.
    /// </summary>
    public static string CanNameForWarnStr(string pStrName,int limitMaxNum = 5, int limitMinNum = 2)
    {
        m_bFilterWord = false;
        if (string.IsNullOrEmpty(pStrName))
        {
            return "名字不能为空!";
        }
        for (int i = 0; i < pStrName.Length; i++)
        {
            if (!(IsEnglish(pStrName[i]) || IsChinese(pStrName[i]) || IsNumber(pStrName[i])))
            {
                return "名字中包含非法字符!";
            }
        }

        string nameStr = FindFilterMsg(pStrName);
        if (m_bFilterWord)
        {
            return "名字中包含敏感词!";
        }

        return nameStr;
    }

    static bool IsNumber(char pStr)
    {
        int i = (int)pStr;
        if (i >= 48 && i <= 57)
        {
            return true;
        }
        return false;
    }

    public static bool IsChinese(char pStr)
    {
        int i = (int)pStr;
        //中文范围
        if (i >= 0x4e00 && i <= 0x9fa5)
        {
            return true;
        }
        return false;
    }

    static bool IsEnglish(char pStr)
    {
        int i = (int)pStr;
        //英文范围
        if ((i >= 97 && i <= 122) || (i >= 65 && i <= 90))
        {
            return true;
        }
        return false;
    }

    static string ToLower(string word)
    {

        char[] srcStr = word.ToCharArray();
        for (int i = 0; i < srcStr.Length; i++)
        {
            if (srcStr[i] == 12288)
            {
                srcStr[i] = (char)32;
            }
            else if (srcStr[i] > 65280 && srcStr[i] < 65375)
            {
                // Shifts characters in this range down by 65248, so 65313 becomes 65 ('A') and
                // then 'a' after ToLower; 12288 becomes a plain space. The result keeps the
                // input's length.
                srcStr[i] = (char)(srcStr[i] - 65248);
            }
        }
        return new String(srcStr).ToLower();

    }

    /// <summary>
    /// 对输入字符串进行过滤
    /// </summary>
    /// <param name="pStr"> 输入字符串 </param>
    /// <returns> 过滤后的字符串 </returns>
    public static string FilterMsg(string pStr)
    {
        //过滤空格
        string str = FilterSpace(pStr);

        // Unlike FindFilterMsg this matches the raw list entries case-sensitively after removing
        // all whitespace, so "a bc" with banned "bc" becomes "a**".
        if (str != null && _filter != null)
        {
            foreach (string item in _filter)
            {
                if (str.Contains(item))
                {
                    //必须要两两对应    
                    string replace = new string('*', item.Length);
                    str = str.Replace(item, replace);
                }
            }
        }
        return str;
    }


    public static bool IsFilter(string pStr)
    {
        //过滤空格
        string str = FilterSpace(pStr);

        if (str != null && _filter != null)
        {
            foreach (string item in _filter)
            {
                if (str.Contains(item))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 过滤空格
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string FilterSpace(string str)
    {
        Init();
        string result = null;
        // Returns null for null input; Init runs first so _spaceReg exists, and each whitespace
        // run is removed, not collapsed.
        if (str != null && _spaceReg != null)
        {
            result = _spaceReg.Replace(str, "");
        }
        return result;
    }
}
