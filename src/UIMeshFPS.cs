/*
 * Shows the frame rate and the play time, both refreshed about once per real second while
 * Data.isLeveling is set. The second counter is written to PlayerPrefs on every refresh, and
 * UIMeshStart restores it only when the saved level name matches the loaded level; FPSReset zeroes
 * the stored value.
 */
using System;
using UnityEngine;
using System.Timers;
using UnityEngine.UI;

public class UIMeshFPS : MonoBehaviour 
{

	/// <summary>
	/// 帧数显示
	/// </summary>
	public Text frameT;
    /// <summary>
    /// 游戏时间显示
    /// </summary>
    public Text timeT;
    
	float updateInterval = 1.0f;
	float accum;
	float frames;
	float timeleft;
	float lastSample;
	float fps = 15.0f;
    int count;
    string timeKey = "gameTime", levelKey = "gameLevel";
	
    public void UIMeshStart() {
        timeleft = updateInterval;
        // Starting lastSample now keeps the first delta from spanning the whole time since
        // startup.
        lastSample = Time.realtimeSinceStartup;
        var level = PlayerPrefs.GetString(levelKey);
        if (level == Application.loadedLevelName)
        {
            count = PlayerPrefs.GetInt(timeKey);
        }
        else
        {
            PlayerPrefs.SetString(levelKey, Application.loadedLevelName);
            count = 0;
        }
	}
    public void FPSReset()
    {
        PlayerPrefs.SetInt(timeKey, 0);
    }
	void Update() {
        if (!Data.isLeveling)
        {
            return;
        }
		++frames;
		float newTime = Time.realtimeSinceStartup;
		float deltaTime = newTime - lastSample;
		lastSample = newTime;
		timeleft -= deltaTime;
		// Sums per-frame rates, and fps is their mean over the interval. Example: 60 frames at
		// 1/60 s sum to 3600, so fps is 60.
		accum += 1/deltaTime;
		if( timeleft <= 0.0 )
		{
            // count rises once per interval of real time, which ignores timeScale.
            count++;
            var ts = new TimeSpan(0, 0, count);
            fps	= accum / frames;
			frameT.text ="" + fps.ToString("0") ;
            // Total hours are not wrapped at 24, and minutes and seconds are not padded, so 3725
            // shows as 1:2:5.
            timeT.text = "" + (int)ts.TotalHours + ":" + ts.Minutes + ":" + ts.Seconds + "";
            PlayerPrefs.SetInt(timeKey, count);
            timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}

}
