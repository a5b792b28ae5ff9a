/*
 * Applies a lingering aura to the spell target. A LowerMoraleMono on the target's trigger
 * controller builds or reuses a buff object, and each cast adds a LowerMoraleBuff that
 * periodically damages and slows units around the target. Per-level values come from the parallel
 * lists, picked by AssignSpeSkillParms from a subjoin level or the parent SkillInfo's parms and
 * capped at maxParms. Only the damage value receives the SkillAddition bonus; interval, range,
 * slow amounts, slow duration and tick count pass through unchanged. UploadSpeSkillIniDes turns
 * the same values into description parameters.
 */
using UnityEngine;
using UnitSpace;

public class LowerMorale : MonoBehaviour
{
    public string fileName = "HeroActive";
    //*** specified params
    public int desIndex = 61;//corespond its instruction datas
    public int addKey = 2;
    public int curParms;
    public int maxParms = 4;
    /// <summary>
    /// Five entries per list map to level indexes 0 to 4. The key fields give each value's slot in
    /// the seven-entry description array; distanceKey reuses slot 0, and distance is never written
    /// there.
    /// </summary>
    public float[] intervalList = { 2, 2, 2, 2, 2 };
    public int intervalKey = 0;
    public float[] rangeList = { 250, 250, 250, 250, 250 };
    public int rangeKey = 1;
    public float[] dataList = { 25, 50, 75, 100, 125 };
    public int dataKey = 2;
    public float[] atkSpdList = { 15, 20, 25, 30, 35 };
    public int atkSpdKey = 3;
    public float[] movSpdList = { 15, 20, 25, 30, 35 };
    public int movSpdKey = 4;
    public float[] delayTimeList = { 1.5f, 1.5f, 1.5f, 1.5f, 1.5f };
    public int delayTimeKey = 5;
    public int[] timeList = { 3, 3, 4, 4, 5 };
    public int timeKey = 6;
    public float[] distanceList = { 450, 450, 450, 450, 450 };
    public int distanceKey = 0;
    //*** skill parms
    public bool isSubjoin;
    public int subjoinParms;

    private float interval;
    private float range;
    private float data;
    private float atkSpd;
    private float movSpd;
    private float delayTime;
    private int time;
    private float distance;

    //******** SkillActive examplize ********s
    ///<summary>
    ///the effective method for SkillAvtive.
    ///</summary>
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();

        AssignSpeSkillParms();

        State state = unit.GetComponent<State>();
        //*** cal. the number assignd by levelUp add parms
        float _data = data;
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        if(skillAdd)
        {
            // addKey 2 matches dataKey, so the level-up bonus adds to the per-tick damage; e.g.
            // level index 1 gives 50 plus the bonus.
            _data += skillAdd.AddData(state, addKey);
        }
        // The mono lives on the target's trigger controller object rather than on the target
        // itself. It is created on the first cast and reused afterwards.
        GameObject suspecter = info.spellTarget.GetComponent<State>().triggerCtrl.gameObject;
        LowerMoraleMono mono = suspecter.GetComponent<LowerMoraleMono>();
        if (!mono)
        {
            mono = suspecter.AddComponent<LowerMoraleMono>();
        }
        // delayTime is the slow duration and time is the tick count; e.g. level index 2 gives 4
        // ticks 2 seconds apart within a 250 radius.
        mono.BaseData(gameObject, interval, range, _data, atkSpd, movSpd, delayTime, time);
    }
    /// <summary>
    /// skill initiative paramss
    /// </summary>
    /// <param name="unit"></param>
    private void AddSpecialInitiative( GameObject unit )
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellData = GetComponent<SpellTarget>();
        // Targeting rules from SpellTarget are copied onto SkillInfo before the level values are
        // refreshed.
        info.unitType = spellData.unitType;
        info.relaType = spellData.relaType;
        info.spellType = spellData.spellType;

        AssignSpeSkillParms();
    }

    ////**** attach on differernt upgrade time
    private void SubjoinParms(int level)
    {
        // Pins the level so AssignSpeSkillParms stops reading SkillInfo.parms.
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }
    //**** INITIALIZE SKILL PARMS ****e
    /// <summary>
    /// assgin skill initiative data.
    /// </summary>
    private void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        //*** AssignSkillInfo
        if (!skillInfo.skillActive)
        {
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
        {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        //*** load instruction
        if (skillInfo.skillType == SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }
    /// <summary>
    /// parse parms in conmon.
    /// </summary>
    private void AssignSpeSkillParms()
    {
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // e.g. parms 9 is capped to 4: 125 damage, 35 attack and move slow, and 5 ticks.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }

        interval = intervalList[curParms];
        range = rangeList[curParms];
        data = dataList[curParms];
        atkSpd = atkSpdList[curParms];
        movSpd = movSpdList[curParms];
        delayTime = delayTimeList[curParms];
        time = timeList[curParms];
        distance = distanceList[curParms];

        // Writes range and distance into the current level's SpellParms entry only.
        SpellParms spell = GetComponent<SpellParms>();
        spell.levelParms[curParms].range = range;
        spell.levelParms[curParms].distance = distance;
    }
    /// <summary>
    /// upload initiative descript.
    /// </summary>
    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();

        string[] paramArray = new string[7];
        paramArray[intervalKey] = interval.ToString();
        paramArray[rangeKey] = range.ToString();
        paramArray[dataKey] = data.ToString();
        paramArray[atkSpdKey] = atkSpd.ToString();
        paramArray[movSpdKey] = movSpd.ToString();
        paramArray[delayTimeKey] = delayTime.ToString();
        paramArray[timeKey] = time.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        //*** assign persist
        SpellParms spellData = GetComponent<SpellParms>();
        if (spellData)
        {
            // The current level's SpellParms entry is stored on SkillInfo only when a SpellParms
            // component exists.
            skillInfo.currParms = spellData.levelParms[curParms];
        }
        string oracle = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            oracle = "◆ ";
        }
        // Appends rather than replaces, with a diamond prefix when a SkillOracle is present.
        skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), paramArray, fileName, desIndex.ToString());
    }
}
