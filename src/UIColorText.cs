using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text that takes the game's colour codes: "|n" with six hex digits starts a coloured run, "|r"
/// ends it and "|p" starts a new line. Show writes them as the Text's rich-text tags, so
/// "Cost: |nffff00100|r" shows "Cost: &lt;color=#ffff00&gt;100&lt;/color&gt;".
/// </summary>
[RequireComponent(typeof(Text))]
public class UIColorText : MonoBehaviour
{
    static readonly Regex colorCode = new Regex("\\|n([0-9a-fA-F]{6})");

    public void Show(string info)
    {
        string rich = colorCode.Replace(info, "<color=#$1>");
        GetComponent<Text>().text = rich.Replace("|r", "</color>").Replace("|p", "\n");
    }

    public void Clear()
    {
        GetComponent<Text>().text = string.Empty;
    }
}
