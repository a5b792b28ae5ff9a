/*
 * Moves a caster to the chosen spell point and, two frames later, hits units around it with damage
 * and RetardUnit using the attack- and move-speed values. SpellSpecialSkillEffect moves the unit,
 * clears its path and spawns a HouseShockFrame under Data.levelBase. The frame waits, spawns the
 * hit sphere and hands it to HouseShockUnit. Per-level values come from the tables through
 * AssignSpeSkillParms, which also writes range and distance into this level's SpellParms row. The
 * cast path reads these fields without refreshing them, so AddSpecialInitiative or
 * UploadSpeSkillIniDes must have run first.
 */
using UnityEngine;

[RequireComponent(typeof(SpellTarget), typeof(SpellDeploy), typeof(SpellParms))]
public class HouseShock : MonoBehaviour {

    public string fileName = "HeroActive";
    public int desIndex = 40;

    /// <summary>
    /// addKey 1 is the index handed to SkillAddition.AddData, and its result is added to the damage
    /// value.
    /// </summary>
    public int addKey = 1;
    public int maxParms = 4;
    public int rangeKey;
    public int[] rangeList = new int[] { 225, 225, 225, 225, 225 };
    public int dataKey = 1;
    public int[] dataList = new int[] { 75, 125, 175, 225, 275 };
    public int atkSpdKey = 2;
    public int[] atkSpdList = new int[] { 25, 25, 25, 25, 25 };
    public int movSpdKey = 3;
    public int[] movSpdList = new int[] { 15, 20, 25, 30, 35 };
    public int lastTimeKey = 4;
    public float[] lastTimeList = new float[] { 8f, 8f, 8f, 8f, 8f };
    /// <summary>
    /// distanceKey and rangeKey both default to 0, and only rangeKey is written into the
    /// description array.
    /// </summary>
    public int distanceKey;
    public int[] distanceList = new int[] { 350, 350, 350, 350, 350 };

    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;

    private int range;
    private int data;
    private int atkSpd;
    private int movSpd;
    private float lastTime;
    private int distance;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Damage example: level 2 gives 175, plus any SkillAddition bonus for addKey.
        float dataAdd = data;
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        if (skillAdd)
            dataAdd += skillAdd.AddData(state, addKey);
        if (Data.ctrlTarget == unit)
        {
            Data.cameraCtrl.SmoothTime = 0.25f;
        }
        // Moves the unit passed in, while the frame later acts around skillInfo.owner. Both refer
        // to the same object only when the caster is that unit.
        unit.transform.position = skillInfo.spellPoint;
        Unit.ResetAgentPath(state.agent);
        GameObject frame = new GameObject("frame");
        frame.transform.parent = Data.levelBase;
        HouseShockFrame shockFrame = frame.AddComponent<HouseShockFrame>();
        // distance is not passed on; it only reaches SpellParms.
        shockFrame.BaseData(this.gameObject, range, dataAdd, atkSpd, movSpd, lastTime);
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
        if (curParms > maxParms) curParms = maxParms;
        range = rangeList[curParms];
        data = dataList[curParms];
        atkSpd = atkSpdList[curParms];
        movSpd = movSpdList[curParms];
        lastTime = lastTimeList[curParms];
        distance = distanceList[curParms];

        // Writes the chosen level's distance and range into SpellParms so that row matches the
        // tables. This needs the SpellParms component named in RequireComponent.
        SpellParms spellParms = GetComponent<SpellParms>();
        spellParms.levelParms[curParms].distance = distance;
        spellParms.levelParms[curParms].range = range;
    }

    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // Five slots, one per key 0 to 4. The local array shadows the data field, hence this.data
        // below.
        string[] data = new string[5];
        data[rangeKey] = range.ToString();
        data[dataKey] = this.data.ToString();
        data[atkSpdKey] = atkSpd.ToString();
        data[movSpdKey] = movSpd.ToString();
        data[lastTimeKey] = lastTime.ToString();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParm = GetComponent<SpellParms>();
        if (spellParm)
            skillInfo.currParms = spellParm.levelParms[this.curParms];
        string oracleMark = string.Empty;
        if (GetComponent<SkillOracle>())
            oracleMark = "◆ ";
        skillInfo.skillActiveDes += oracleMark + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(),
            data, fileName, desIndex.ToString());
    }
}
