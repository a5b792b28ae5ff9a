using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One cooldown of a unit, shared by every SkillInfo that names it (State.AssignCoolDelay). While
/// OnCoolDelay is true the skill cannot be cast; CoolTime counts down from BaseTime and the skills
/// added with AddSkillInfo show it on their slots.
/// </summary>
public class CoolDelay : MonoBehaviour
{
    public bool OnCoolDelay;//冷却中
    public bool IsReadyCool;//準備值爲真，不允許施放

    private float baseTime = 1;
    private float coolTime;
    private List<SkillInfo> skillInfos = new List<SkillInfo>();

    /// <summary>
    /// The length of the last cooldown started; never 0.
    /// </summary>
    public float BaseTime
    {
        get
        {
            return baseTime;
        }
    }

    /// <summary>
    /// Seconds left; 0 when not cooling.
    /// </summary>
    public float CoolTime
    {
        get
        {
            return coolTime;
        }
    }

    /// <summary>
    /// Seconds left rounded up, e.g. 3.2 shows "4"; empty when not cooling.
    /// </summary>
    public string CoolTimeUI
    {
        get
        {
            if (!OnCoolDelay)
            {
                return string.Empty;
            }
            return Mathf.CeilToInt(coolTime).ToString();
        }
    }

    /// <summary>
    /// The share of the cooldown still to run, from 1 at the start to 0 at the end.
    /// </summary>
    public float FillAmount
    {
        get
        {
            if (!OnCoolDelay)
            {
                return 0;
            }
            return coolTime / baseTime;
        }
    }

    public void StartCoolDelay(float time)
    {
        // A time of 0 or less gives no cooldown at all.
        if (time <= 0)
        {
            ResetCoolDelay();
            return;
        }
        baseTime = time;
        coolTime = time;
        OnCoolDelay = true;
        IsReadyCool = false;
    }

    /// <summary>
    /// Ends the cooldown at once, so the skill can be cast again.
    /// </summary>
    public void ResetCoolDelay()
    {
        coolTime = 0;
        OnCoolDelay = false;
        IsReadyCool = false;
        foreach (SkillInfo info in skillInfos.ToArray())
        {
            if (info)
            {
                info.SkillToCoolDelay(false);
            }
        }
    }

    void Update()
    {
        // Something else may clear OnCoolDelay directly; the count stops with it.
        if (!OnCoolDelay)
        {
            coolTime = 0;
            return;
        }
        coolTime -= Time.deltaTime;
        if (coolTime <= 0)
        {
            ResetCoolDelay();
            return;
        }
        foreach (SkillInfo info in skillInfos.ToArray())
        {
            if (info)
            {
                info.CoolImageUpdate(CoolTimeUI, FillAmount);
            }
        }
    }

    public void AddSkillInfo(SkillInfo info)
    {
        if (!skillInfos.Contains(info))
        {
            skillInfos.Add(info);
        }
    }

    public void RemoveSkillInfo(SkillInfo info)
    {
        skillInfos.Remove(info);
    }
}
