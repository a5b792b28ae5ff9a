/*
 * Puts the skill's owner into a timed state for delayTime seconds. It applies NoAtkUnit, adds
 * attack and move-speed buffs, and attaches an aura object configured with atkSpd, movSpd2 and
 * reduceTime. SpellSpecialSkillEffect refreshes the level values and adds any SkillAddition bonus
 * to the attack value. It then hands everything to an IronHorseMono on the owner's trigger
 * controller, creating one if needed. The remaining methods fill SkillInfo and build the
 * description from the same per-level tables.
 */
using UnityEngine;
using UnitSpace;

public class IronHorse : MonoBehaviour {

    public string fileName = "HeroActive";
    public int desIndex = 20;

    /// <summary>
    /// addKey 5 shares its number with delayTimeKey but is only the index passed to
    /// SkillAddition.AddData.
    /// </summary>
    public int addKey = 5;
    public int maxParms = 4;
    public int atkKey;
    public int[] atkList = new int[] { 80, 100, 120, 140, 160 };
    public int movSpdKey = 1;
    public float[] movSpdList = new float[] { 100, 100, 100, 100, 100 };
    public int atkSpdKey = 2;
    public float[] atkSpdList = new float[] { 15, 18, 21, 24, 27 };
    public int movSpd2Key = 3;
    public float[] movSpd2List = new float[] { 20, 20, 20, 20, 20 };
    public int reduceTimeKey = 4;
    public float[] reduceTimeList = new float[] { 3, 3, 3, 3, 3 };
    public int delayTimeKey = 5;
    public float[] delayTimeList = new float[] { 8, 8, 8, 8, 8 };

    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;

    private int atk;
    private float movSpd, atkSpd, movSpd2, reduceTime, delayTime;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        AssignSpeSkillParms();
        float atkData = atk;
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        // The bonus is computed from the owner's State, not from the unit argument, which this
        // method does not use.
        if (skillAdd)
            atkData += skillAdd.AddData(skillInfo.owner.GetComponent<State>(), addKey);
        State state = skillInfo.owner.GetComponent<State>();
        IronHorseMono mono = state.triggerCtrl.GetComponent<IronHorseMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<IronHorseMono>();
        // Argument order matters. movSpd feeds the move-speed buff, while movSpd2 arrives as the
        // mono's movSpd parameter and goes to the aura with atkSpd and reduceTime.
        mono.DelayTime(atkData, movSpd, atkSpd, movSpd2, reduceTime, delayTime);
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
        // Levels above maxParms read the last row, e.g. parms 6 with maxParms 4 reads entry 4: atk
        // 160, atkSpd 27.
        if (curParms > maxParms) curParms = maxParms;
        atk = atkList[curParms];
        movSpd = movSpdList[curParms];
        atkSpd = atkSpdList[curParms];
        movSpd2 = movSpd2List[curParms];
        reduceTime = reduceTimeList[curParms];
        delayTime = delayTimeList[curParms];
    }

    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // Six slots. The six keys default to 0 through 5 and must stay distinct.
        string[] data = new string[6];
        data[atkKey] = atk.ToString();
        data[movSpdKey] = movSpd.ToString();
        data[atkSpdKey] = atkSpd.ToString();
        data[movSpd2Key] = movSpd2.ToString();
        data[reduceTimeKey] = reduceTime.ToString();
        data[delayTimeKey] = delayTime.ToString();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParm = GetComponent<SpellParms>();
        // Uses the row chosen by AssignSpeSkillParms at the top of this method.
        if (spellParm)
            skillInfo.currParms = spellParm.levelParms[curParms];
        string oracleMark = string.Empty;
        if (GetComponent<SkillOracle>())
            oracleMark = "◆ ";
        // Appends this skill's text to whatever description SkillInfo already holds.
        skillInfo.skillActiveDes += oracleMark + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(),
            data, fileName, desIndex.ToString());
    }
}
