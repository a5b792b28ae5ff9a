/*
 * Supplies the level values for a passive that launches a missile once the attacked unit gets
 * farther away than a set range. It registers itself with a single BoomTrackMono on the owner's
 * trigger controller object. AssignSpeSkillParms takes the level from the parent SkillInfo or from
 * a subjoined level, caps it and reads range, missile speed, attack and delay from the tables. The
 * shared component copies these values through the getters whenever this object becomes its
 * current source. UploadSpeSkillPasDes fills four description slots by key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

/// <summary>
/// FileName       UnitPassive.txt
/// DesIndex       6
/// AddKey         2
/// MaxParm        4
/// 
/// RangeKey       0
/// RangeList       1200 1100 1000 900 800
/// MisSpdKey      1
/// MisSpdList        500 500 500 500 500
/// AtkKey         2
/// AtkList          20  30  40  50  60
/// DelayKey       3
/// DelayList        10  10  10  10  10
/// </summary>
[RequireComponent (typeof (SpellTarget))]
public class BoomTrack : MonoBehaviour
{
    public string fileName = "UnitPassive";
    public int desIndex = 6;
    public int addKey = 2;
    private int maxParms = 4;
    public int curParms;

    public int rangeKey = 0;
    /// <summary>
    /// BoomTrackMono converts this with Data.YardToRange. Higher levels have a smaller range, so
    /// the missile launches at a shorter gap.
    /// </summary>
    public float[] rangeList = new float[] { 1200, 1100, 1000, 900, 800 };

    public int misSpdKey = 1;
    public float[] misSpdList = new float[] { 500, 500, 500, 500, 500 };

    public int atkKey = 2;
    public float[] atkList = new float[] { 20, 30, 40, 50, 60 };

    public int delayKey = 3;
    /// <summary>
    /// Passed to BoomTrackFly and also set as the missile's AutoDestroyTime lifetime.
    /// </summary>
    public float[] delayList = new float[] { 10, 10, 10, 10, 10 };

    private float range;
    private float misSpd;
    private float atk;
    private float delay;

    public bool isSubjoin;
    public int subjoinParms;

    /// <summary>
    /// Level values are loaded before AddSource, which compares curParms and reads the getters.
    /// </summary>
    private void AddSpecialPassivity(GameObject unit)
    {
        AssignSpeSkillParms();
        State state = unit.GetComponent<State>();
        BoomTrackMono mono = state.triggerCtrl.GetComponent<BoomTrackMono>();
        if (!mono)
        {
            var group = state.triggerCtrl.gameObject;
            mono = group.AddComponent<BoomTrackMono>();
        }
        mono.AddSource(gameObject, this);
    }

    private void RemoveSpecialPassivity(GameObject unit)
    {
        BoomTrackMono mono = unit.GetComponent<State>().triggerCtrl.GetComponent<BoomTrackMono>();
        mono.RemoveSource(gameObject);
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
    /// Caps an outside level at maxParms - 1. For example, level 6 with maxParms 4 becomes 3.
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
        // Levels above maxParms are cut to maxParms, so index 4 is the highest read. With these
        // five-entry tables, a level of 9 reads range 800 and attack 60.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }

        range = rangeList[curParms];
        misSpd = misSpdList[curParms];
        atk = atkList[curParms];
        delay = delayList[curParms];

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // A level change offers this source again, so the shared component can move to it and copy
        // the new values.
        if (skillInfo.owner && lastParms != curParms)
        {
            BoomTrackMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<BoomTrackMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }

    void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();

        // Four slots placed by key: range at 0, missile speed at 1, attack at 2 and delay at 3.
        string[] speParm = new string[4];
        speParm[rangeKey] = range.ToString();
        speParm[misSpdKey] = misSpd.ToString();
        speParm[atkKey] = atk.ToString();
        speParm[delayKey] = delay.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.skillPassiveDes += Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), speParm, fileName, desIndex.ToString());
    }

    public float Range
    {
        get
        {
            return range;
        }
    }

    public float Atk
    {
        get
        {
            // The SkillAddition bonus is added on each read. BoomTrackMono reads this only when it
            // resets its source data.
            float passData = atk;
            SkillAddition skillAdd = GetComponent<SkillAddition>();

            if (skillAdd)
            {
                SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
                passData += skillAdd.AddData(skillInfo.owner.GetComponent<State>(), addKey);
            }
            return passData;
        }
    }

    public float MisSpd
    {
        get
        {
            return misSpd;
        }
    }

    public float Delay
    {
        get
        {
            return delay;
        }
    }
}
