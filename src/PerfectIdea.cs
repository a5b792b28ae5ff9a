/*
 * Turns a skill level into an immunity duration, a range and a health percentage, read from three
 * five-entry tables, and registers them with a PerfectIdeaMono on the owning unit's trigger
 * controller. The level comes from the parent SkillInfo or from a level set through SubjoinParms,
 * and it is clamped to maxParms before it indexes the tables. Values are computed before
 * registration. A later change of the clamped level re-registers this source with the existing
 * PerfectIdeaMono. Range() adds the SkillAddition bonus; the other two values are fixed per level.
 */
using UnityEngine;

public class PerfectIdea : MonoBehaviour
{
    public string fileName = "HeroPassive";
    public int desIndex = 15;

    public int addKey = 1;
    public int maxParms = 4;
    public int curParms;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public int immunoKey = 0;
    public float[] immunoList = new float[] { 3.0f, 4.0f, 5.0f, 6.0f, 7.0f };
    public int rangeKey = 1;
    public float[] rangeList = new float[] { 250.0f, 300.0f, 350.0f, 400.0f, 450.0f };
    public int hpRateKey = 2;
    /// <summary>
    /// These are percentages: PerfectIdeaMono multiplies HpRate by 0.01, so level 0 takes 3% of
    /// each target's HPBase plus HPMagic.
    /// </summary>
    public float[] hpRateList = new float[] { 3.0f, 6.0f, 9.0f, 12.0f, 15.0f };
    float immuno, range, hpRate;

    void AddSpecialPassivity(GameObject unit)
    {
        // Values must be in place before AddSource, because that call copies HpRate, Immuno and
        // the SpellTarget filters at once.
        AssignSpeSkillParms();
        var triggerCtrl = unit.GetComponent<State>().triggerCtrl.gameObject;
        PerfectIdeaMono mono = triggerCtrl.GetComponent<PerfectIdeaMono>();
        if (!mono)
        {
            mono = triggerCtrl.AddComponent<PerfectIdeaMono>();
        }
        mono.AddSource(gameObject, this);
    }

    void RemoveSpecialPassivity(GameObject unit)
    {
        var mono = unit.GetComponent<State>().triggerCtrl.GetComponent<PerfectIdeaMono>();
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
            // Caps at maxParms - 1, so level 5 stores 3.
            subjoinParms = maxParms - 1;
        }
    }

    void AssignSpeSkillParms()
    {
        // Keeping the previous level means the PerfectIdeaMono is re-notified only when the
        // clamped level changes.
        int tempLevel = curParms;
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        if (curParms > maxParms)
        {
            // Example: parms 6 becomes 4, which gives immuno 7, range 450 and hpRate 15.
            curParms = maxParms;
        }
        this.immuno = immunoList[curParms];
        this.range = rangeList[curParms];
        this.hpRate = hpRateList[curParms];

        var skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (skillInfo.owner && tempLevel != curParms)
        {
            var mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<PerfectIdeaMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }

    void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();
        // The three key fields must be distinct values from 0 to 2 to fill this array.
        string[] parms = new string[3];
        parms[immunoKey] = this.immuno.ToString();
        parms[rangeKey] = this.range.ToString();
        parms[hpRateKey] = this.hpRate.ToString();
        var shopData = transform.parent.GetComponent<SkillInfo>();
        shopData.skillPassiveDes += Data.CommonDescribe(shopData, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }

    /// <summary>
    /// PerfectIdeaMono calls this on each trigger, so a change in the SkillAddition bonus for
    /// addKey applies on the next trigger.
    /// </summary>
    public float Range()
    {
        float range = this.range;
        if (GetComponent<SkillAddition>())
        {
            var skillInfo = transform.parent.GetComponent<SkillInfo>();
            range += GetComponent<SkillAddition>().AddData(skillInfo.owner.GetComponent<State>(), addKey);
        }
        return range;
    }

    public float Immuno
    {
        get
        {
            return this.immuno;
        }
    }

    public float HpRate
    {
        get
        {
            return this.hpRate;
        }
    }
}
