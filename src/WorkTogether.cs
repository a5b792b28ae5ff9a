/*
 * Supplies the level values for a passive that raises attack speed and defence once for each unit
 * counted by a FittingUnits halo. It registers itself with a single WorkTogetherMono on the
 * owner's trigger controller object. Before registering, it copies its SpellTarget rules onto the
 * parent SkillInfo. AssignSpeSkillParms takes the level from SkillInfo or from a subjoined level,
 * caps it and reads each table. The shared component copies the values through the getters and Def
 * whenever this object becomes its current source.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

/// <summary>
/// FileName       HeroPassive.txt
/// DesIndex       3
/// AddKey         2
/// MaxParm        4
/// 
/// AtkSpdKey     1
/// AtkSpdList    
/// DefKey         2
/// DefList        
/// TimeKey        3
/// TimeList 
/// RangeKey       0
/// RangeList  
/// </summary>

public class WorkTogether : MonoBehaviour
{
    public string fileName = "HeroPassive";
    public int desIndex = 3;
    public int addKey = 2;
    public int maxParms = 4;
    public int curParms;

    public int atkSpdKey = 1;
    /// <summary>
    /// The bonus for each unit. The shared component multiplies it by the counted units, so level 0
    /// with 3 units gives 18.
    /// </summary>
    public float[] atkSpdList = new float[] { 6, 8, 10, 12, 14 };

    public int defKey = 2;
    public float[] defList = new float[] { 1, 2, 3, 4, 5 };

    public int timeKey = 3;
    /// <summary>
    /// WorkTogetherMono caps the unit count at this value, so with 7 a group of 9 units counts as
    /// 7.
    /// </summary>
    public int[] timeList = new int[] { 7, 7, 7, 7, 7 };

    public int rangeKey = 0;
    /// <summary>
    /// Passed to the FittingUnits halo as its range.
    /// </summary>
    public float[] rangeList = new float[] { 650, 650, 650, 650, 650 };

    private float atkSpd;
    private float def;
    private int time;
    private float range;

    public bool isSubjoin;
    public int subjoinParms;

    private void AddSpecialPassivity(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spell = GetComponent<SpellTarget>();
        skillInfo.unitType = spell.unitType;
        skillInfo.relaType = spell.relaType;

        // Values are loaded before AddSource because it compares curParms and copies Range,
        // AtkSpd, Def and Time.
        AssignSpeSkillParms();
        GameObject group = unit.GetComponent<State>().triggerCtrl.gameObject;
        WorkTogetherMono mono = group.GetComponent<WorkTogetherMono>();
        if (!mono)
        {
            mono = group.AddComponent<WorkTogetherMono>();
        }
        mono.AddSource(gameObject, this);
    }

    private void RemoveSpecialPassivity(GameObject unit)
    {
        // A mirror image's component removed itself at its start.
        WorkTogetherMono mono = unit.GetComponent<State>().triggerCtrl.GetComponent<WorkTogetherMono>();
        if (mono)
        {
            mono.RemoveSource(gameObject);
        }
    }

    private void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.AddPassivitySpeSkill(gameObject);
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + (GetType()).Name))
        {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + (GetType()).Name, typeof(Sprite));
        }
        if (skillInfo.skillType == SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    /// <summary>
    /// For example, level 5 with maxParms 4 becomes 3.
    /// </summary>
    void AssignSubjoinParms(int level)
    {
        if (level < maxParms)
        {
            subjoinParms = level;
        }
        else
        {
            subjoinParms = maxParms - 1;
        }
    }

    void AssignSpeSkillParms()
    {
        int lastParms = curParms;
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // Levels above maxParms become maxParms, so with 4 the highest index read is the last of
        // the five entries. A level of 6 reads atkSpd 14.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }

        atkSpd = atkSpdList[curParms];
        def = defList[curParms];
        time = timeList[curParms];
        range = rangeList[curParms];

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // A level change offers this source again, which lets the shared component switch to it
        // when its level is higher.
        if (skillInfo.owner && lastParms != curParms)
        {
            WorkTogetherMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<WorkTogetherMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }

    void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();

        // Slots placed by key: range at 0, attack speed at 1, defence at 2 and the cap at 3.
        string[] speParm = new string[4];
        speParm[atkSpdKey] = atkSpd.ToString();
        speParm[defKey] = def.ToString();
        speParm[timeKey] = time.ToString();
        speParm[rangeKey] = range.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.skillPassiveDes += Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), speParm, fileName, desIndex.ToString());
    }

    /// <summary>
    /// The shared component calls this only when this source becomes current, so the SkillAddition
    /// bonus is fixed at that moment.
    /// </summary>
    public float Def()
    {
        float passData = def;
        SkillAddition skillAdd = GetComponent<SkillAddition>();

        if (skillAdd)
        {
            SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
            passData += skillAdd.AddData(skillInfo.owner.GetComponent<State>(), addKey);
        }
        return passData;
    }

    public float AtkSpd
    {
        get
        {
            return atkSpd;
        }
    }

    public int Time
    {
        get
        {
            return time;
        }
    }

    public float Range
    {
        get
        {
            return range;
        }
    }
}
