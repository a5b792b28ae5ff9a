/*
 * Supplies the per-level parameters of a halo passive: range, trigger chance in percent, HP and MP
 * restore. AddSpecialPassivity and RemoveSpecialPassivity register this object with a
 * DelayRestoreMono on the unit's trigger controller, which owns the halo and holds the live
 * values. AssignSpeSkillParms works out the level from subjoinParms or SkillInfo.parms and caps it
 * at maxParms. It fills the fields and re-registers on a level change. The properties expose the
 * values, and HP adds a SkillAddition bonus.
 */
using UnityEngine;

public class DelayRestore : MonoBehaviour {
    public string fileName = "HeroPassive";
    public int desIndex = 14;
    /// <summary>
    /// Passed to SkillAddition.AddData in the HP getter.
    /// </summary>
    public int addKey = 3;

    public int maxParms = 4;
    public int curParms;
    public bool isSubjoin;//是否分化
    public int subjoinParms;//分化时赋值

    public int rangeKey;
    public float[] rangeList = new float[] { 500f, 500f, 500f, 500f, 500f };
    public int rateKey = 1;
    /// <summary>
    /// DelayRestoreHalo rolls Random.Range(0, 100), which gives 0 to 99. A rate of 25 fires on 25
    /// of those 100 values, so 25% of the time.
    /// </summary>
    public float[] rateList = new float[] { 25f, 25f, 25f, 25f, 25f };
    public int hpKey = 2;
    /// <summary>
    /// Level index 2 restores 200 HP and, from mpList, 100 MP.
    /// </summary>
    public float[] hpList = new float[] { 100f, 150f, 200f, 250f, 300f };
    public int mpKey = 3;
    public float[] mpList = new float[] { 50f, 75f, 100f, 125f, 150f };
    //技能参数
    private float range;
    private float rate;
    private float hp;
    private float mp;

    void AddSpecialPassivity(GameObject unit) {
        // The values are refreshed before the mono copies them.
        AssignSpeSkillParms();
        GameObject triggerStateGroup = unit.GetComponent<State>().triggerCtrl.gameObject;
        DelayRestoreMono mono = triggerStateGroup.GetComponent<DelayRestoreMono>();
        if (!mono)
            mono = triggerStateGroup.AddComponent<DelayRestoreMono>();
        mono.AddSource(gameObject, this);
    }
    void RemoveSpecialPassivity(GameObject unit) {
        DelayRestoreMono mono = unit.GetComponent<State>().triggerCtrl.GetComponent<DelayRestoreMono>();
        mono.RemoveSource(gameObject);
    }
    /// <summary>
    /// Forces a fixed level and makes AssignSpeSkillParms use subjoinParms.
    /// </summary>
    void SubjoinParms(int level) {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    //特殊技能技能树升级 和 主动购买或空状态下的技能升级调用此方法
    void AssignSpeSkill() {
        // Registers this object with its SkillInfo and loads an icon and, for soul-type skills, a
        // name.
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        info.AddPassivitySpeSkill(gameObject);
        if (!info.sprite) {
            if (Resources.Load("skillIcon/" + GetType().Name))
                info.sprite = Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite)) as Sprite;
        }
        if (info.skillType == UnitSpace.SkillType.soul)
            info.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
    }
    void AssignSubjoinParms(int level) {
        // Clamps to maxParms - 1, so level 9 gives 3 when maxParms is 4.
        if (level < maxParms)
            subjoinParms = level;
        else
            subjoinParms = (maxParms - 1);
    }
    void AssignSpeSkillParms() {
        // The previous level is kept so AddSource runs again only after a real change.
        int oldParms = curParms;
        if (isSubjoin)
            curParms = subjoinParms;
        else
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        // A level of 5 or more is capped at 4, the last element of each list.
        if (curParms > maxParms)
            curParms = maxParms;
        range = rangeList[curParms];
        rate = rateList[curParms];
        hp = hpList[curParms];
        mp = mpList[curParms];
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        if (info.owner) {
            if (oldParms != curParms) {
                DelayRestoreMono mono = info.owner.GetComponent<State>().triggerCtrl.GetComponent<DelayRestoreMono>();
                if (mono)
                    mono.AddSource(gameObject, this);
            }
        }
    }
    void UploadSpeSkillPasDes() {
        AssignSpeSkillParms();
        // Each value goes into the slot named by its key. The keys must be distinct values from 0
        // to 3, and the text is appended on every call.
        string[] parmList = new string[4];
        parmList[rangeKey] = range.ToString();
        parmList[rateKey] = rate.ToString();
        parmList[hpKey] = hp.ToString();
        parmList[mpKey] = mp.ToString();
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        info.skillPassiveDes += Data.CommonDescribe(info, GetComponent<SkillAddition>(), parmList, fileName, desIndex.ToString());
    }
    #region 属性
    public float Range {
        get {
            return range;
        }
    }
    public float Rate {
        get {
            return rate;
        }
    }
    public float HP {
        get {
            // Adds the owner's SkillAddition bonus, so it needs an owner with a State.
            float hpPlus = hp;
            SkillAddition addition = GetComponent<SkillAddition>();
            if (addition) {
                SkillInfo info = transform.parent.GetComponent<SkillInfo>();
                hpPlus += addition.AddData(info.owner.GetComponent<State>(), addKey);
            }
            return hpPlus;
        }
    }
    public float MP {
        get {
            return mp;
        }
    }
    #endregion
}
