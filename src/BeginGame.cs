/*
 * At start, loads the level saved under Data.levelSave in PlayerPrefs, or the level field when no
 * save exists.
 */
using UnityEngine;

public class BeginGame : MonoBehaviour
{
    public string level;

    // Use this for initialization
    void Start()
    {
        string startLevel = string.Empty;
        if (PlayerPrefs.HasKey(Data.levelSave))
        {
            startLevel = PlayerPrefs.GetString(Data.levelSave);
        }
        else
        {
            startLevel = level;
        }
        Data.LoadingLevel(startLevel);
    }
}
