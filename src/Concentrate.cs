/*
 * Supplies the per-level parameters of a stacking passive: attack, attack speed, stack cap and
 * buff duration. Each is picked by curParms from a five-element array. AddSpecialPassivity and
 * RemoveSpecialPassivity register this object with a ConcentrateMono on the unit's trigger
 * controller, which holds the live stacks and buffs. AssignSpeSkillParms works out the level,
 * refreshes the fields, and re-registers on a level change so the mono can switch to this source.
 * UploadSpeSkillPasDes writes the values into the skill's description text.
 */
using UnityEngine;

public class Concentrate : MonoBehaviour {
    public string fileName = "HeroPassive";
    /// <summary>
    /// Entry index passed with fileName to Data for the description and the soul-type name.
    /// </summary>
    public int desIndex = 9;
    /// <summary>
    /// Passed to SkillAddition.AddData in Atk to choose the bonus.
    /// </summary>
    public int addKey = 0;

    /// <summary>
    /// Cap on curParms. At 4 the highest index is the fifth and last element of each list.
    /// </summary>
    public int maxParms = 4;
    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;
    
    /// <summary>
    /// The *Key fields are slots in the four-element description array, so each must be a distinct
    /// value from 0 to 3.
    /// </summary>
    public int atkKey;
    public float[] atkList = new float[] { 10f, 12f, 14f, 16f, 18f };
    public int atkSpdKey = 1;
    public float[] atkSpdList = new float[] { 15f, 20f, 25f, 30f, 35f };
    public int overlayKey = 2;
    public int[] overlayList = new int[] { 5, 5, 5, 5, 5 };
    public int delayTimeKey = 3;
    public float[] delayTimeList = new float[] { 8f, 8f, 8f, 8f, 8f };

    //技能参数
    private float atk;
    private float atkSpd;
    private int overlay;
    private float delayTime;

    void AddSpecialPassivity(GameObject unit) {
        // Parameters are refreshed before registration so the mono copies current values.
        AssignSpeSkillParms();
        GameObject triggerStateGroup = unit.GetComponent<State>().triggerCtrl.gameObject;
        ConcentrateMono mono = triggerStateGroup.GetComponent<ConcentrateMono>();
        if(!mono)
            mono = triggerStateGroup.AddComponent<ConcentrateMono>();
        mono.AddSource(gameObject,this);
    }
    void RemoveSpecialPassivity(GameObject unit) {
        ConcentrateMono mono = unit.GetComponent<State>().triggerCtrl.GetComponent<ConcentrateMono>();
        mono.RemoveSource(gameObject);
    }
    /// <summary>
    /// Marks the skill as isSubjoin and fixes its level, so AssignSpeSkillParms uses subjoinParms
    /// instead of SkillInfo.parms.
    /// </summary>
    void SubjoinParms(int level) {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    //特殊技能技能树升级 和 主动购买或空状态下的技能升级调用此方法
    void AssignSpeSkill() {
        // Registers this object with its SkillInfo and loads an icon named after the runtime class
        // when the skill has none. Soul-type skills also get their name from Data.
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        info.AddPassivitySpeSkill(gameObject);
        if (!info.sprite) {
            if (Resources.Load("skillIcon/" + GetType().Name))
                info.sprite = Resources.Load("skillIcon/" + GetType().Name,typeof(Sprite)) as Sprite;
        }
        if (info.skillType == UnitSpace.SkillType.soul)
            info.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
    }
    void AssignSubjoinParms(int level) {
        // Clamps to maxParms - 1: with maxParms 4, level 7 becomes 3.
        if (level < maxParms)
            subjoinParms = level;
        else
            subjoinParms = (maxParms-1);
    }
    void AssignSpeSkillParms() {
        // The previous level is kept so re-registration happens only when the level actually
        // changes.
        int oldParms = curParms;
        if (isSubjoin)
            curParms = subjoinParms;
        else
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        // Values above maxParms are capped. For example, parms 6 becomes 4, giving atk 18 and
        // atkSpd 35.
        if (curParms > maxParms)
            curParms = maxParms;
        atk = atkList[curParms];
        atkSpd = atkSpdList[curParms];
        overlay = overlayList[curParms];
        delayTime = delayTimeList[curParms];
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        if (info.owner) {
            // Re-registration needs an owner and an existing mono. AddSource makes this object
            // current only if its level beats the current one.
            if (oldParms != curParms) {
                ConcentrateMono mono = info.owner.GetComponent<State>().triggerCtrl.GetComponent<ConcentrateMono>();
                if (mono)
                    mono.AddSource(gameObject, this);
            }
        }
    }
    void UploadSpeSkillPasDes() {
        AssignSpeSkillParms();
        // Each value goes into the slot named by its key before the description is built.
        string[] parmList = new string[4];
        parmList[atkKey] = atk.ToString();
        parmList[atkSpdKey] = atkSpd.ToString();
        parmList[overlayKey] = overlay.ToString();
        parmList[delayTimeKey] = delayTime.ToString();
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        // The text is appended, so each call adds another copy.
        info.skillPassiveDes += Data.CommonDescribe(info, GetComponent<SkillAddition>(), parmList, fileName, desIndex.ToString());
    }

    //Pub
    public float Atk() {
        // Adds the SkillAddition bonus for addKey, which needs the owner's State. Level index 2,
        // for example, starts from 14.
        float atkPlus = atk;
        SkillAddition addition = GetComponent<SkillAddition>();
        if (addition) {
            SkillInfo info = transform.parent.GetComponent<SkillInfo>();
            atkPlus += addition.AddData(info.owner.GetComponent<State>(), addKey);
        }
        return atkPlus;
    }
    public float DelayTime {
        get {
            return delayTime;
        }
    }
    public float AtkSpd {
        get {
            return atkSpd;
        }
    }
    public int Overlay {
        get {
            return overlay;
        }
    }
}
