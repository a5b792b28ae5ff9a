/*
 * Turns a skill level into an attack-speed value and a miss value, read from two five-entry
 * tables, and registers them with a NiceFightMono on the owning unit's trigger controller, which
 * applies them as buffs. The level comes from the parent SkillInfo or from a level set through
 * SubjoinParms, and it is clamped to maxParms before it indexes the tables. Values are computed
 * before registration. A later change of the clamped level re-registers this source so the
 * NiceFightMono can compare levels again.
 */
using UnityEngine;

public class NiceFight : MonoBehaviour
{
    public string fileName = "HeroPassive";
    public int desIndex = 12;

    public int addKey = 0;
    public int maxParms = 4;
    public int curParms;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public int atkSpdKey = 0;
    /// <summary>
    /// With maxParms 4, indexes 0 to 4 cover all five entries. For example, level 2 gives 30 attack
    /// speed and 20 miss.
    /// </summary>
    public float[] atkSpdList = new float[] { 20.0f, 25.0f, 30.0f, 35.0f, 40.0f };
    float atkSpd;
    public int missKey = 1;
    public float[] missList = new float[] { 10.0f, 15.0f, 20.0f, 25.0f, 30.0f };
    float miss;

    void AddSpecialPassivity(GameObject unit)
    {
        // Must run before AddSource, because that call compares curParms and reads AtkSpd and Miss
        // immediately.
        AssignSpeSkillParms();
        var triggerCtrl = unit.GetComponent<State>().triggerCtrl.gameObject;
        NiceFightMono mono = triggerCtrl.GetComponent<NiceFightMono>();
        if (!mono)
        {
            mono = triggerCtrl.AddComponent<NiceFightMono>();
        }
        mono.AddSource(gameObject, this);
    }

    void RemoveSpecialPassivity(GameObject unit)
    {
        var mono = unit.GetComponent<State>().triggerCtrl.GetComponent<NiceFightMono>();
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

    void AssignSubjoinParms(int level)
    {
        if (level < maxParms)
        {
            subjoinParms = level;
        }
        else
        {
            // Caps one below maxParms, so level 9 stores 3, not 4.
            subjoinParms = maxParms - 1;
        }
    }

    void AssignSpeSkillParms()
    {
        // The old level lets the re-registration below run only when the level actually changes.
        int tempLevel = curParms;
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // Example: parms 6 becomes 4 and selects 40 attack speed and 30 miss.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        this.atkSpd = atkSpdList[curParms];
        this.miss = missList[curParms];

        var skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (skillInfo.owner && tempLevel != curParms)
        {
            var mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<NiceFightMono>();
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
        // atkSpdKey and missKey choose the slot each value takes in the description parameters.
        // Both must be 0 or 1 and must differ.
        parms[atkSpdKey] = this.atkSpd.ToString();
        parms[missKey] = this.miss.ToString();
        var passivity = transform.parent.GetComponent<SkillInfo>();
        passivity.skillPassiveDes += Data.CommonDescribe(passivity, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }

    /// <summary>
    /// Adds the SkillAddition bonus for addKey on every read. Whenever that component exists,
    /// skillInfo.owner must be set and must carry a State.
    /// </summary>
    public float AtkSpd
    {
        get
        {
            float atkSpd = this.atkSpd;
            if (GetComponent<SkillAddition>())
            {
                var skillInfo = transform.parent.GetComponent<SkillInfo>();
                atkSpd += GetComponent<SkillAddition>().AddData(skillInfo.owner.GetComponent<State>(), addKey);
            }
            return atkSpd;
        }
    }

    public float Miss
    {
        get
        {
            return this.miss;
        }
    }
}
