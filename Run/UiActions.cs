// The player's actions on the interface (see Actions.cs): reading what a UI object shows and typing into an input box.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    /// <summary>Says the text a UI object shows, or the number drawn under it as one digit image a child.</summary>
    static void Read(string path)
    {
        GameObject target = GameObject.Find(path);
        if (target == null)
        {
            Say("player: nothing to read at " + path);
            return;
        }
        Text text = target.GetComponent<Text>();
        string shown = "";
        if (text != null)
            shown = text.text;
        else
            foreach (Transform digit in target.transform)
                if (digit.gameObject.activeSelf)
                    shown += digit.name;
        Say("reads: " + path + " = " + shown);
    }

    static void Type(string path, string text)
    {
        GameObject target = GameObject.Find(path);
        if (target == null || target.GetComponent<InputField>() == null)
            Say("player: no input box at " + path);
        else
            target.GetComponent<InputField>().text = text;
    }
}
