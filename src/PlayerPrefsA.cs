using UnityEngine;
using System.Text;

/// <summary>
/// Int and string arrays kept in PlayerPrefs, each array as one string under its key. A key that
/// was never written reads as an empty array.
/// </summary>
public static class PlayerPrefsA
{
    #region int array
    /// <summary>
    /// Stored as the numbers joined by '|', e.g. {3, -1, 7} gives "3|-1|7".
    /// </summary>
    public static void SetIntArray(string key, int[] data)
    {
        string[] numStr = new string[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            numStr[i] = data[i].ToString();
        }
        PlayerPrefs.SetString(key, string.Join("|", numStr));
    }

    public static int[] GetIntArray(string key)
    {
        string str = PlayerPrefs.GetString(key);
        if (str.Length == 0) return new int[0];

        string[] numStr = str.Split('|');
        int[] data = new int[numStr.Length];
        for (int i = 0; i < numStr.Length; i++)
        {
            data[i] = int.Parse(numStr[i]);
        }
        return data;
    }
    #endregion

    #region string array
    /// <summary>
    /// The entry count comes first, then each entry as its length, ':' and its text, e.g.
    /// {"ab", "", "x|y"} gives "3:2:ab0:3:x|y", so any character may be in the text. A null entry is kept as an empty string,
    /// since the loaders read Length of every entry.
    /// </summary>
    public static void SetStringArray(string key, string[] data)
    {
        StringBuilder str = new StringBuilder();
        str.Append(data.Length).Append(':');
        foreach (string item in data)
        {
            string text = item ?? string.Empty;
            str.Append(text.Length).Append(':').Append(text);
        }
        PlayerPrefs.SetString(key, str.ToString());
    }

    public static string[] GetStringArray(string key)
    {
        string str = PlayerPrefs.GetString(key);
        if (str.Length == 0) return new string[0];

        int pos = 0;
        string[] data = new string[ReadLength(str, ref pos)];
        for (int i = 0; i < data.Length; i++)
        {
            int length = ReadLength(str, ref pos);
            data[i] = str.Substring(pos, length);
            pos += length;
        }
        return data;
    }

    static int ReadLength(string str, ref int pos)
    {
        int colon = str.IndexOf(':', pos);
        int length = int.Parse(str.Substring(pos, colon - pos));
        pos = colon + 1;
        return length;
    }
    #endregion
}
