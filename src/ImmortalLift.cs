/*
 * Holds the per-level values of a passive that keeps its unit alive, and hands them to the
 * ImmortalLiftMono on the owner's trigger control object. AssignSpeSkillParms picks the level,
 * from subjoinParms when isSubjoin is set or else from the parent SkillInfo, and copies the
 * matching entry of each list into the private fields that the properties and Last() expose.
 * AddSpecialPassivity refreshes those values, then creates or reuses the mono and registers this
 * object with it. RemoveSpecialPassivity unregisters it. maxParms comes from atkSpdList, so the
 * other lists must be at least as long.
 */
using UnityEngine;

public class ImmortalLift : MonoBehaviour
{
    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;

    public string fileName = "HeroPassive";
    public int desIndex = 19;
    public int atkSpdKey;
    public int addKey = 1;
    /// <summary>
    /// Starts at 4 but is overwritten with atkSpdList.Length by AssignSpeSkillParms. With the
    /// default lists, AssignSubjoinParms therefore caps at 3 before that first call and at 4 after
    /// it.
    /// </summary>
    private int maxParms = 4;
    public int[] atkSpdList = new int[] {25, 30, 35, 40, 45};
    private int atkSpd;
    public int lastKey = 1;
    public float[] lastList = new float[] { 3, 3.5f, 4, 4.5f, 5 };
    private float last;
    public int apKey = 2;
    public int[] apList = new int[] {5, 6, 7, 8, 9};
    private int ap;
    public int coolKey = 3;
    public int[] coolList = new int[] {60, 60, 60, 60, 60};
    private int cool;

    private void AddSpecialPassivity(GameObject unit)
    {
        // Refreshed first so the mono reads this level's values when AddSource compares levels and
        // copies them.
        AssignSpeSkillParms();
        GameObject trigger = unit.GetComponent<State>().triggerCtrl.gameObject;
        ImmortalLiftMono mono = trigger.GetComponent<ImmortalLiftMono>();
        if (!mono)
            mono = trigger.AddComponent<ImmortalLiftMono>();
        mono.AddSource(gameObject, this);
    }

    private void RemoveSpecialPassivity(GameObject unit)
    {
        ImmortalLiftMono mono = unit.GetComponent<State>().triggerCtrl.GetComponent<ImmortalLiftMono>();
        mono.RemoveSource(gameObject);
    }

    private void SubjoinParms(int level)
    {
        // Fixes the level from outside; AssignSpeSkillParms then reads subjoinParms instead of the
        // parent SkillInfo level.
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    private void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.AddPassivitySpeSkill(gameObject);
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
        {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skillInfo.skillType == UnitSpace.SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    private void AssignSubjoinParms(int level)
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

    private void AssignSpeSkillParms()
    {
        maxParms = atkSpdList.Length;
        // The previous level is kept so the mono is told again only when the level actually
        // changes.
        int _parms = curParms;
        if (isSubjoin)
            curParms = subjoinParms;
        else
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        // The clamp keeps curParms at or below the last index, so a level of 5 with five
        // entries reads lastList[4].
        if (curParms >= maxParms)
            curParms = maxParms - 1;
        last = lastList[curParms];
        atkSpd = atkSpdList[curParms];
        cool = coolList[curParms];
        ap = apList[curParms];
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Re-registering a source the mono already knows adds no duplicate entry; it only lets the
        // mono switch to this source if its level now beats the current one.
        if (skillInfo.owner && _parms != curParms)
        {
            ImmortalLiftMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<ImmortalLiftMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }

    private void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();
        // Four slots are filled by key (0 to 3 by default). The description shows the base
        // duration, without the SkillAddition bonus that Last() adds.
        string[] temp = new string[4];
        temp[atkSpdKey] = atkSpd.ToString();
        temp[lastKey] = last.ToString();
        temp[apKey] = ap.ToString();
        temp[coolKey] = cool.ToString();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.skillPassiveDes += Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(),
                                     temp, fileName, desIndex.ToString());
    }

    public float Last()
    {
        // Duration of the timed buffs: the table value plus SkillAddition data for addKey. For
        // example, 3.5 at level 1 plus a bonus of 0.5 gives 4.
        float res = last;
        SkillAddition addition = GetComponent<SkillAddition>();
        if (addition)
        {
            SkillInfo si = transform.parent.GetComponent<SkillInfo>();
            res += addition.AddData(si.owner.GetComponent<State>(), addKey);
        }
        return res;
    }

    public float AtkSpd
    {
        get
        {
            return atkSpd;
        }
    }

    public float AP
    {
        get
        {
            return ap;
        }
    }

    public float Cool
    {
        get
        {
            return cool;
        }
    }

}
