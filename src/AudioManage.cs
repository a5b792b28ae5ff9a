/*
 * Throttles sounds by name: IsCanPlay allows a name once, then refuses it until the AudioDelete it
 * attaches clears the name about 0.25 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManage : MonoBehaviour
{
    private List<string> sounds = new List<string>();

    /// <summary>
    /// Write-only: assigning a name removes it.
    /// </summary>
    public string Sounds { set { sounds.Remove(value); } }

    void Awake()
    {
        Data.audioManage = this;
    }

    public bool IsCanPlay(string info)
    {
        var index = sounds.IndexOf(info);
        if (index == -1)
        {
            sounds.Add(info);
            this.gameObject.AddComponent<AudioDelete>().sound = info;
            return true;
        }
        return false;
    }
}
