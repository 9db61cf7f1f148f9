/*
 * WordGroup wraps a list of strings, appending words in order and reading them back by index.
 */
using System.Collections.Generic;
using UnityEngine;

class WordGroup
{
    List<string> groupList;
    public WordGroup()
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
    /// <summary>
    /// An index outside 0 to Count()-1 throws ArgumentOutOfRangeException.
    /// </summary>
    public string GetWord(int index)
    {
        return groupList[index];
    }
}
