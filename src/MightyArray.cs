/*
 * Turns a skill level into a health-restore amount and a defense amount, read from two five-entry
 * tables, and hands them to a MightyArrayMono on the owning unit's trigger controller, which
 * applies them as buffs. The level comes either from the parent SkillInfo or from a level set
 * through SubjoinParms, and it is clamped before it indexes the tables. AddSpecialPassivity
 * computes the values before it registers this source. Any later change of the clamped level
 * re-registers the source with the existing MightyArrayMono so it can compare levels again.
 */
using UnityEngine;

public class MightyArray : MonoBehaviour
{
    public string fileName = "HeroPassive";
    public int desIndex = 6;

    public int addKey = 0;
    public int maxParms = 4;
    public int curParms;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    /// <summary>
    /// Indexed by curParms after clamping. With maxParms 4, indexes 0 through 4 cover all five
    /// entries.
    /// </summary>
    public int[] restoreList = new int[] { 4, 6, 8, 10, 12 };
    /// <summary>
    /// restoreKey and defKey are slot positions in the two-element string array built by
    /// UploadSpeSkillPasDes. They must differ and stay below 2, or one value overwrites the other
    /// or the write goes out of range.
    /// </summary>
    public int restoreKey = 0;
    int restore;
    public int defKey = 1;
    public float[] defList = new float[] { 3.0f, 5.0f, 7.0f, 9.0f, 12.0f };
    float def;

    void AddSpecialPassivity(GameObject unit)
    {
        // Refreshes curParms and the table values first, because AddSource compares curParms and
        // reads Restore and Def right away.
        AssignSpeSkillParms();
        var triggerCtrl = unit.GetComponent<State>().triggerCtrl.gameObject;
        MightyArrayMono mono = triggerCtrl.GetComponent<MightyArrayMono>();
        // A MightyArrayMono is added only when none exists on this trigger controller. A second
        // source of the same skill reuses it and joins its source list.
        if (!mono)
        {
            mono = triggerCtrl.AddComponent<MightyArrayMono>();
        }
        mono.AddSource(gameObject, this);
    }

    void RemoveSpecialPassivity(GameObject unit)
    {
        var mono = unit.GetComponent<State>().triggerCtrl.GetComponent<MightyArrayMono>();
        mono.RemoveSource(gameObject);
    }

    void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    void AssignSpeSkill()
    {
        var skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.AddPassivitySpeSkill(gameObject);
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
        {
            skillInfo.sprite = Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite)) as Sprite;
        }
        if (skillInfo.skillType == UnitSpace.SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    /// <summary>
    /// Caps one below the cap used in AssignSpeSkillParms, so level 6 with maxParms 4 stores 3.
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
        // tempLevel keeps the previous level, so the MightyArrayMono is re-notified only when the
        // clamped level actually changes.
        int tempLevel = curParms;
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // Example: parms 7 with maxParms 4 becomes 4, which selects restoreList[4] = 12 and
        // defList[4] = 12.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        this.restore = restoreList[curParms];
        this.def = defList[curParms];

        var skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (skillInfo.owner && tempLevel != curParms)
        {
            var mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<MightyArrayMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }

    void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();
        string[] parms = new string[2];
        parms[restoreKey] = this.restore.ToString();
        parms[defKey] = this.Def.ToString();
        var passivity = transform.parent.GetComponent<SkillInfo>();
        passivity.skillPassiveDes += Data.CommonDescribe(passivity, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }

    /// <summary>
    /// Adds the SkillAddition bonus for addKey on every read, so the polling in MightyArrayMono
    /// sees changes in that bonus. Whenever a SkillAddition is present, skillInfo.owner must be set
    /// and must carry a State.
    /// </summary>
    public float Restore
    {
        get
        {
            float restore = this.restore;
            if (GetComponent<SkillAddition>())
            {
                var skillInfo = transform.parent.GetComponent<SkillInfo>();
                restore += GetComponent<SkillAddition>().AddData(skillInfo.owner.GetComponent<State>(), addKey);
            }
            return restore;
        }
    }

    public float Def
    {
        get
        {
            return this.def;
        }
    }
}
