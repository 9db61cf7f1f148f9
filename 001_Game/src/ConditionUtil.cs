/*
 * Extracts digits,digits pairs from configuration text and looks values up in them. ParseCondition
 * builds the list that the type lookup consumes, while the string overloads rescan the raw text.
 */
using System.Collections.Generic;
using Engine;
using System.Text.RegularExpressions;

/// <summary>
/// 条件工具
/// </summary>
public class ConditionUtil
{
    /// <summary>
    /// Returns the parsed second element of the first pair whose first element equals the type's
    /// decimal text. A null list or no match gives 0. For example, type 2 over [1,5],[2,10] returns
    /// 10.
    /// </summary>
    public static int GetCondtionValue(List<string[]> condtions, uint type)
    {
        if (condtions != null)
        {
            string strType = type.ToString();
            foreach (var condition in condtions)
            {
                if (condition[0].Equals(strType))
                {
                    return int.Parse(condition[1]);
                }
            }
        }
        return 0;
    }

    private static readonly string CONDTION_REGEX = "[0-9]+,{1}[0-9]+";

    public static List<string[]> ParseCondition(string condition)
    {
        if (!string.IsNullOrEmpty(condition))
        {
            List<string[]> conditionList = new List<string[]>();
            // Matches never overlap and text between them is skipped, so "1,5;2,10" yields two
            // pairs but "1,2,3" only one. Null or empty input returns null, not an empty list.
            MatchCollection conditionMatches = Regex.Matches(condition, CONDTION_REGEX);
            string[] values;
            foreach (var conditionMatch in conditionMatches)
            {
                values = conditionMatch.ToString().Split(',');
                conditionList.Add(values);
            }
            return conditionList;
        }
        return null;
    }

    public static string GetCondtionValue(string singleCondition)
    {
        if (!string.IsNullOrEmpty(singleCondition))
        {
            MatchCollection conditionMatches = Regex.Matches(singleCondition, CONDTION_REGEX);
            string[] values;
            foreach (var conditionMatch in conditionMatches)
            {
                values = conditionMatch.ToString().Split(',');
                // The comparison is by text, so "3,4;5,5" returns "5" while "05,5" does not match.
                if (values.Length == 2 && values[0] == values[1])
                {
                    return values[0];
                }
            } 
        }
        return "0";
    }

    public static string GetCondtionValue(string condtion,int index)
    {
        if (!string.IsNullOrEmpty(condtion))
        {
            MatchCollection conditionMatches = Regex.Matches(condtion, CONDTION_REGEX);
            string[] values;
            foreach (var conditionMatch in conditionMatches)
            {
                values = conditionMatch.ToString().Split(',');
                if (values.Length == 2)
                {
                    // Only the first pair is used, and an index other than 0 or 1 makes the array
                    // access throw.
                    return values[index];
                }
            }    
        }
        return "0";
    }

    public static bool CheckHasCoin(uint needCoin,uint coinType)
    {
        return false;
    }
}
