/*
 * Small helpers for the text engine. One attaches a RectTransform anchored and pivoted at the
 * parent's top-left corner, so positions are offsets right and downward, and another reparents
 * objects. HtmlHelper tracks four rich-text tag kinds (color, size, b and i). It merges opening
 * and closing tag matches in text order, checks a whole string for balanced nesting, and keeps a
 * stack of tags still open across successive pieces so each piece can be reopened and closed on
 * its own.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.TexbelleRo
{
    public class GameObjectHelper
    {
        public static RectTransform AddTopLeftRectTransform(GameObject go, Vector2 position, Vector2 size)
        {
            var rect = go.AddComponent<RectTransform>();
            rect.pivot = new Vector2(0, 1); //ElementFragment's anchor point is Left-Top corner
            rect.anchorMin = new Vector2(0, 1);
            rect.anchorMax = new Vector2(0, 1);
            rect.sizeDelta = size;
            rect.anchoredPosition = position;
            return rect;
        }

        public static void AddToParent(GameObject child, GameObject parent)
        {
            //change hierarchy
            child.transform.SetParent(parent.transform);

        }
    }

    public class HtmlHelper
    {
        private string[] _matchGroupNames;
        /// <summary>
        /// Holds tags opened and not yet closed across all pieces passed to UpdateTagMatchStack,
        /// with the innermost on top.
        /// </summary>
        private Stack<Match> _blockTagStack;
        //To simplify the regex, we support <color>, <size>, <b>, <i> tags as default
        private Regex _leftTagPattern = new Regex(
            @"(?<color><color=#[a-f0-9]{6}>)|(?<size><size=\d+>)|(?<b><b>)|(?<i><i>)",
            RegexOptions.IgnoreCase);
        /// <summary>
        /// Group names and their order must stay the same as in the opening pattern, because tags
        /// are paired by group index.
        /// </summary>
        private Regex _rightTagPattern = new Regex(
            @"(?<color></color>)|(?<size></size>)|(?<b></b>)|(?<i></i>)",
            RegexOptions.IgnoreCase);

        public HtmlHelper()
        {
            // Holds the whole-match group first and then color, size, b and i, so index 0 never
            // names a tag.
            _matchGroupNames = _leftTagPattern.GetGroupNames();
            _blockTagStack = new Stack<Match>();
        }

        public bool Validate(string content)
        { 
            //Get tag match list, only necessary for HtmlHelper's validate function, because TextElement and TextBlock has the index in the content string
            var matchList = GetTagMatchList(content);
            return CheckTagMatchList(matchList);
        }

        private List<Match> GetTagMatchList(string content)
        {
            MatchCollection leftMatchCollection = _leftTagPattern.Matches(content);
            MatchCollection rightMatchCollection = _rightTagPattern.Matches(content);
            List<Match> matchList = new List<Match>();

            var leftMatchIndex = 0;
            var rightMatchIndex = 0;
            //Combine the left tags and right tags into a match list and sort according to the index in content
            while (leftMatchIndex < leftMatchCollection.Count 
                && rightMatchIndex < rightMatchCollection.Count)
            {
                // Both collections are already in text order, so this two-way merge keeps the
                // combined list ordered; an opening and a closing tag can never start at the same
                // index.
                if(leftMatchCollection[leftMatchIndex].Index < rightMatchCollection[rightMatchIndex].Index)
                {
                    matchList.Add(leftMatchCollection[leftMatchIndex++]);
                }
                else
                {
                    matchList.Add(rightMatchCollection[rightMatchIndex++]);
                }
            }
            while(leftMatchIndex < leftMatchCollection.Count)
            {
                matchList.Add(leftMatchCollection[leftMatchIndex++]);
            }
            while(rightMatchIndex < rightMatchCollection.Count)
            {
                matchList.Add(rightMatchCollection[rightMatchIndex++]);
            }
            return matchList;
        }

        //Use the stack Last-In-First-Out feature, if the right tag not match the left tag, break the check.
        private bool CheckTagMatchList(List<Match> matchList)
        {
            bool isMatched = true;
            Stack<Match> stack = new Stack<Match>();
            foreach(var elem in matchList)
            {
                var match = elem as Match;
                //Peek the stack and compare
                if(_rightTagPattern.IsMatch(match.Value))
                {
                    // A closing tag must be of the same kind as the innermost open tag, and the
                    // first mismatch logs and fails at once.
                    if(stack.Count > 0 && stack.Peek() != null && GetMatchGroupIndex(stack.Peek()) == GetMatchGroupIndex(match))
                    {
                        stack.Pop();
                    }
                    else
                    {
                        Debug.LogError(string.Format("Error:  Unmatched right tag[index {0}, value {1}] found!!", match.Index, match.Value));
                        return false;
                    }
                }
                else 
                {
                    stack.Push(match);
                }                          
            }
            // Tags still open at the end are each logged and fail the check.
            while(stack.Count > 0)
            {
                var match = stack.Pop();
                Debug.LogError(string.Format("Error:  Unmatched left tag[index {0}, value {1}] found!!", match.Index, match.Value));
                isMatched = false;
            }
            return isMatched;
        }

        private int GetMatchGroupIndex(Match match)
        {
            // Starts at 1 to skip the whole-match group and returns the named group that captured,
            // so "<b>" and "</b>" both give 3; the result is -1 if no group captured.
            for (int index = 1; index < _matchGroupNames.Length; ++index)
            {
                if (!string.IsNullOrEmpty(match.Groups[_matchGroupNames[index]].Value))
                {
                    return index;
                }
            }
            return -1;
        }


        private string GetMatchGroupName(Match match)
        {
            return _matchGroupNames[GetMatchGroupIndex(match)];
        }

        public string GetLeftTag()
        {
            if(_blockTagStack.Count == 0)
            {
                return string.Empty;
            }
            // CopyTo writes the stack from the top down, so reading the copy backwards gives the
            // outermost tag first: after pushing "<b>" and then "<size=20>", the left tag is
            // "<b><size=20>".
            Match[] stackElementCopyArray = new Match[_blockTagStack.Count];
            _blockTagStack.CopyTo(stackElementCopyArray, 0);
            //The Stack is Last In First Out
            //if the ContentElement is broken, the tag must be ends.
            var builder = new StringBuilder();
            for (int index = stackElementCopyArray.Length - 1; index >= 0; --index)
            {
                builder.Append(stackElementCopyArray[index].Value);
            }
            return builder.ToString();
        }

        public string GetRightTag()
        {
            if(_blockTagStack.Count == 0)
            {
                return string.Empty;
            }
            Match[] stackElementCopyArray = new Match[_blockTagStack.Count];
            _blockTagStack.CopyTo(stackElementCopyArray, 0);
            //if the ContentElement is broken, give the ContentElement a proper right tag.
            var builder = new StringBuilder();
            // Reads the copy top first, so closing runs from innermost to outermost: the same
            // stack gives "</size></b>".
            for (int index = 0; index < stackElementCopyArray.Length; ++index)
            {
                builder.Append(string.Format("</{0}>", GetMatchGroupName(stackElementCopyArray[index])));
            }
            return builder.ToString();
        }

        public void UpdateTagMatchStack(string elementFragmentContent)
        {
            //Find match(left tag and right tag, check whether the ElementFragment contains right tag not match, or left tag not match, or both left tag and right tag
            var matchList = GetTagMatchList(elementFragmentContent);
            // Unlike CheckTagMatchList, a closing tag that does not match the top is ignored, and
            // the stack is kept for the next piece.
            foreach (var elem in matchList)
            {
                var match = elem as Match;
                if (_rightTagPattern.IsMatch(match.Value))
                {
                    if (_blockTagStack.Count > 0 && _blockTagStack.Peek() != null && GetMatchGroupIndex(_blockTagStack.Peek()) == GetMatchGroupIndex(match))
                    {
                        _blockTagStack.Pop();
                    }
                }
                else
                {
                    _blockTagStack.Push(match);
                }
            }
        }
    }
}
