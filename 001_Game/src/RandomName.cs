/*
 * Builds random character names from comma-separated word lists loaded as XML: Init parses the
 * text into static arrays of male and female single and double parts plus a shared special list,
 * and GetRandomName picks a list pair by sex and joins random entries in the order a layout gives.
 * Init must run first, since the arrays stay null until the matching tags are read.
 */
using System;
using Mono.Xml;
using Engine;
using Engine.Utility;
using System.Security;
using System.Collections;

/// <summary>
/// 这是根据一个策划提供的随机取名的思路和示例规则进行开发的
/// 规则在laynameLayout数组中设置，（s,d,t）分别表示（单名，双名，特殊  的三种类型数据）的标志
/// </summary>
public class RandomName
{
    /// <summary>
    /// 名组合规则
    /// </summary>
    private static readonly string[][] laynameLayout = { new string[] { "s", "t", "d" } };

    /// <summary>
    /// Sex of the current request, kept so the private overload can retry with the same lists when
    /// it draws a blank name.
    /// </summary>
    private static int sexFlag;

    private static readonly string RANDOM_NAME_URL = "RandomName";
    private static string[] _fimilyName;
    private static string[] _manDoubleName;
    private static string[] _manSingleName;
    private static string[] _specialName;
    private static string[] _womanDoubleName;
    private static string[] _womanSingleName;


    /// <summary>
    /// 装载随机名库文件
    /// </summary>
    public static void Init()
    {
        string nameText = Singleton<DataManager>.Instance.GetText(RANDOM_NAME_URL);

        LoadRandomNameCallback(nameText);
    }


    /// <summary>
    /// 加载随机名库文件回调
    /// </summary>
    /// <param name="nameText"></param>
    private static void LoadRandomNameCallback(string nameText)
    {
        // Each top-level tag is matched by name: special holds its list directly, while man and
        // women hold single and double child tags; any other tag is skipped, and a repeated tag
        // overwrites the earlier list.
        string _xmlString = nameText.ToString();
        SecurityParser psr = new SecurityParser();
        psr.LoadXml(_xmlString);
        SecurityElement root = psr.ToXml();
        ArrayList rootList = root.Children;
        for (int i = 0; i < rootList.Count; i++)
        {
            SecurityElement ele = rootList[i] as SecurityElement;
            if (ele.Tag == "special")//特殊字符数据格式为："根，东，南，西"
            {
                // Split keeps empty entries, so text such as "a,,b" yields three items, one of
                // them empty.
                _specialName = ele.Text.Split(new char[] { ',' });
            }
            else if (ele.Tag == "man")
            {
                ArrayList nameList = ele.Children;
                for (int j = 0; j < nameList.Count; j++)
                {
                    // Reusing ele does not disturb the outer loop, because the outer tag tests
                    // already ran for this iteration and the next iteration reads rootList again.
                    ele = nameList[j] as SecurityElement;
                    if (ele.Tag == "single")//单个字名
                    {
                        _manSingleName = ele.Text.Split(new char[] { ',' });
                    }
                    else if (ele.Tag == "double")//双字名
                    {
                        _manDoubleName = ele.Text.Split(new char[] { ',' });
                    }
                }
            }
            else if (ele.Tag == "women")
            {
                ArrayList nameList = ele.Children;
                for (int j = 0; j < nameList.Count; j++)
                {
                    ele = nameList[j] as SecurityElement;
                    if (ele.Tag == "single")
                    {
                        _womanSingleName = ele.Text.Split(new char[] { ',' });
                    }
                    else if (ele.Tag == "double")
                    {
                        _womanDoubleName = ele.Text.Split(new char[] { ',' });
                    }
                }
            }
            else
            {
                continue;
            }
        }
    }



    /// <summary>
    /// 在具体显示地方（无论是创角时产生随机名按钮上，或是UI中任何的随机取名）
    /// </summary>
    /// <param name="sex"></param>
    /// <returns></returns>
    public static string GetRandomName(int sex)
    {
        // 用sex判断取姓名数据路径
        string rtString = "";
        sexFlag = sex;
        // Only 1 selects the man lists; every other value, including 0, uses the women lists.
        if (sex == 1)
        {
            rtString = GetRandomName(_manSingleName, _manDoubleName);
        }
        else
        {
            rtString = GetRandomName(_womanSingleName, _womanDoubleName);
        }

        return rtString;
    }

    /// <summary>
    /// 返回一个随机名字
    /// </summary>
    /// <param name="pSingleName">单名字库</param>
    /// <param name="pDoubleName">双字库</param>
    /// <returns></returns>
    private static string GetRandomName(string[] pSingleName, string[] pDoubleName)
    {
        string[] singleName = pSingleName;
        string[] doubleName = pDoubleName;

        System.Random r = new System.Random();
        // With the single layout s, t, d a name is one single entry, then one special entry, then
        // one double entry; for example "A" + "B" + "CD" gives "ABCD".
        string[] Layout = laynameLayout[r.Next(0, laynameLayout.Length)];//记录这次随机的格式
        string nameStr = "";
        for (int i = 0; i < Layout.Length; i++)
        {
            string word = Layout[i];
            switch (word)
            {
                case "s":
                    nameStr += singleName[r.Next(0, singleName.Length)];
                    break;
                case "d":
                    nameStr += doubleName[r.Next(0, doubleName.Length)];
                    break;
                case "t":
                    nameStr += _specialName[r.Next(0, _specialName.Length)];
                    break;
            }
        }

        // If every drawn part is empty or spaces, the call repeats through the public overload
        // with the saved sexFlag, and keeps repeating until a draw contains some other character.
        if (nameStr.Replace(" ", "").Equals(""))
        {
            nameStr = GetRandomName(sexFlag);
        }
        return nameStr;
    }
}
