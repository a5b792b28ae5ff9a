/*
 * Turns a skill level into attack, attack speed, an overlay count and a delay time, read from four
 * five-entry tables, and registers them with a RowWinMono on the owning unit's trigger controller.
 * The level comes from the parent SkillInfo or from a level set through SubjoinParms, and it is
 * clamped to maxParms before it indexes the tables. Values are computed before registration. A
 * later change of the clamped level re-registers this source with the existing RowWinMono.
 * DelayTime() adds the SkillAddition bonus for addKey; the other values are returned as stored.
 */
using UnityEngine;

public class RowWin : MonoBehaviour
{
    public string fileName = "HeroPassive";
    public int desIndex = 7;

    public int addKey = 3;
    public int maxParms = 4;
    public int curParms;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public int atkKey = 0;
    public float[] atkList = new float[] { 10.0f, 15.0f, 20.0f, 25.0f, 30.0f };
    float atk;

    public int atkSpdKey = 1;
    public float[] atkSpdList = new float[] { 5.0f, 10.0f, 15.0f, 20.0f, 25.0f };
    float atkSpd;

    public int overlayKey = 2;
    /// <summary>
    /// Every level gives 8 here, and delayTimeList gives 20 at every level, so only attack and
    /// attack speed grow with level.
    /// </summary>
    public int[] overlayList = new int[] { 8, 8, 8, 8, 8 };
    int overlay;

    public int delayTimeKey = 3;
    public float[] delayTimeList = new float[] { 20.0f, 20.0f, 20.0f, 20.0f, 20.0f };
    float delayTime;

    void AddSpecialPassivity(GameObject unit)
    {
        // Values must be set before AddSource, which reads curParms straight away.
        AssignSpeSkillParms();
        var triggerCtrl = unit.GetComponent<State>().triggerCtrl.gameObject;
        RowWinMono mono = triggerCtrl.GetComponent<RowWinMono>();
        if (!mono)
        {
            mono = triggerCtrl.AddComponent<RowWinMono>();
        }
        mono.AddSource(gameObject, this);
    }

    void RemoveSpecialPassivity(GameObject unit)
    {
        var mono = unit.GetComponent<State>().triggerCtrl.GetComponent<RowWinMono>();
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
            // Caps at maxParms - 1, so any level of 4 or more stores 3.
            subjoinParms = maxParms - 1;
        }
    }

    void AssignSpeSkillParms()
    {
        // Keeping the previous level means RowWinMono is re-notified only when the clamped level
        // changes.
        int tempLevel = curParms;
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // Example: parms 2 selects atk 20, atkSpd 15, overlay 8 and delayTime 20. Parms 9 is
        // clamped to 4 and selects atk 30 and atkSpd 25.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        this.atk = atkList[curParms];
        this.atkSpd = atkSpdList[curParms];
        this.overlay = overlayList[curParms];
        this.delayTime = delayTimeList[curParms];

        var skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (skillInfo.owner && tempLevel != curParms)
        {
            var mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<RowWinMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }


    void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();
        // The four key fields must be distinct values from 0 to 3, each naming the slot its value
        // takes in the description.
        string[] parms = new string[4];
        parms[atkKey] = this.atk.ToString();
        parms[atkSpdKey] = this.atkSpd.ToString();
        parms[overlayKey] = this.overlay.ToString();
        parms[delayTimeKey] = this.delayTime.ToString();
        var passivity = transform.parent.GetComponent<SkillInfo>();
        passivity.skillPassiveDes += Data.CommonDescribe(passivity, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }

    /// <summary>
    /// Each call includes the current SkillAddition bonus for addKey. Whenever that component
    /// exists, skillInfo.owner must be set and must carry a State.
    /// </summary>
    public float DelayTime()
    {
        float delayTime = this.delayTime;
        if (GetComponent<SkillAddition>())
        {
            var skillInfo = transform.parent.GetComponent<SkillInfo>();
            delayTime += GetComponent<SkillAddition>().AddData(skillInfo.owner.GetComponent<State>(), addKey);
        }
        return delayTime;
    }

    public float Atk
    {
        get { return atk; }
    }

    public float AtkSpd
    {
        get { return atkSpd; }
    }

    public int Overlay
    {
        get { return overlay; }
    }
}
