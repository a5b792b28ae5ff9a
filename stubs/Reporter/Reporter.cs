// The stand-in for the outside plug-in "Reporter", the in-game log viewer: it keeps the lines that
// Debug.Log and Debug.LogError write, for ReporterGUI to draw; nothing is drawn here.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    // The viewer keeps the last maxLines lines, oldest first.
    const int maxLines = 200;
    private List<string> lines = new List<string>();

    void OnEnable()
    {
        Application.logMessageReceived += LogLine;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= LogLine;
    }

    void LogLine(string condition, string stackTrace, LogType type)
    {
        lines.Add(type + ": " + condition);
        if (lines.Count > maxLines)
        {
            lines.RemoveAt(0);
        }
    }

    // Called from ReporterGUI's OnGUI; the stand-in has no GUI to draw the lines on.
    public void OnGUIDraw()
    {
    }
}
