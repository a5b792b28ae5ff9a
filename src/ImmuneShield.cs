/*
 * Adds Action_PurgeDeBuff to a target and starts a shield that zeroes the damage of a number of
 * incoming hits, with levels read from timeList and delayList. SpellSpecialSkillEffect refreshes
 * the level values and adds any SkillAddition bonus to the hit count. It then starts or refreshes
 * an ImmuneShieldMono on the unit's trigger controller. The remaining methods set up SkillInfo and
 * its description the same way the other skills here do.
 */
using UnityEngine;

public class ImmuneShield : MonoBehaviour {

    public string fileName = "HeroActive";
    public int desIndex = 90;

    public int addKey;
    public int maxParms = 4;
    /// <summary>
    /// timeList is the hit count per level. delayList is the duration passed to the buff timer and
    /// to the mono's once-per-second purge.
    /// </summary>
    public int timeKey;
    public int[] timeList = new int[] { 6, 7, 8, 9, 10 };
    public int delayKey = 1;
    public float[] delayList = new float[] { 10, 10, 10, 10, 10 };

    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;

    private int time;
    private float delay;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        AssignSpeSkillParms();
        // Starts from zero, so the count is the level's time plus the truncated bonus, e.g. time 6
        // and bonus 1.7 give 7.
        float timeData = 0;
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        if (skillAdd)
            timeData += skillAdd.AddData(state, addKey);
        int finallyTime = time + (int)timeData;
        unit.AddComponent<Action_PurgeDeBuff>();//负面效果解除
        GameObject prefab = state.triggerCtrl.gameObject;
        ImmuneShieldMono mono = prefab.GetComponent<ImmuneShieldMono>();
        if (!mono)
            mono = prefab.AddComponent<ImmuneShieldMono>();
        // An existing mono is reused, so a recast resets the remaining count instead of adding to
        // it.
        mono.BaseData(unit, this.gameObject, finallyTime, delay);
    }

    void AddSpecialInitiative(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = GetComponent<SpellTarget>();
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;
        AssignSpeSkillParms();
    }

    private void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    private void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (!skillInfo.skillActive)
        {
            skillInfo.skillActive = this.gameObject;
            skillInfo.scriptName = this.GetType().Name;
        }
        if (!skillInfo.sprite)
            if (Resources.Load("skillIcon/" + this.GetType().Name))
                skillInfo.sprite = Resources.Load("skillIcon/" + this.GetType().Name,
                    typeof(Sprite)) as Sprite;
        if (skillInfo.skillType == UnitSpace.SkillType.soul)
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
    }

    private void AssignSpeSkillParms()
    {
        if (isSubjoin)
            curParms = subjoinParms;
        else
            curParms = transform.parent.GetComponent<SkillInfo>().parms;

        // With maxParms 4 this keeps the index inside the five-entry lists; level 9 reads entry 4.
        if (curParms > maxParms) curParms = maxParms;

        time = timeList[curParms];
        delay = delayList[curParms];
    }

    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // Two slots, so timeKey and delayKey must be 0 and 1 in some order.
        string[] data = new string[2];
        data[timeKey] = time.ToString();
        data[delayKey] = delay.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParm = GetComponent<SpellParms>();
        if (spellParm)
            skillInfo.currParms = spellParm.levelParms[curParms];
        string oracleMark = string.Empty;
        if (GetComponent<SkillOracle>())
            oracleMark = "◆ ";
        skillInfo.skillActiveDes += oracleMark + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(),
            data, fileName, desIndex.ToString());
    }
}
