/*
 * Per-level data for a channelled binding skill. On cast it spawns a sphere collider at the spell
 * point and attaches DiplomacyUnits to carry out the effect. AssignSpeSkillParms chooses the level
 * index and copies each table's entry into the working fields and into SpellParms. The index is
 * the subjoined level if one was set, otherwise SkillInfo.parms, and it is capped at maxParms.
 * SpellSpecialSkillEffect, AddSpecialInitiative and UploadSpeSkillIniDes each call it first, so
 * they always see the current level's values.
 */
using UnityEngine;

public class Diplomacy : MonoBehaviour {
	public string fileName = "HeroActive";
	
	public int desIndex = 94;
	public int addKey = 2;
	public int maxParms = 4;
	
	/// <summary>
	/// Each table is indexed by level, so its five entries cover curParms 0 to 4, matching
	/// maxParms.
	/// </summary>
	public float[] lastTimeList = new float[] {5, 6, 7, 8, 9};
	/// <summary>
	/// Each Key field is a slot in the description args array: lastTimeKey 0, rangeKey 1, dataKey 2
	/// give args {lastTime, range, data}.
	/// </summary>
	public int lastTimeKey = 0;
	
	public int[] rangeList = new int[] {150, 175, 200, 225, 250};
	public int rangeKey = 1;
    
	public int[] dataList = new int[] {20, 25, 30, 35, 40};
	public int dataKey = 2;

    /// <summary>
    /// Distance goes only into SpellParms and is never written into the description args.
    /// </summary>
    public float[] distanceList = new float[] { 450.0f, 450.0f, 450.0f, 450.0f, 450.0f };
    public int distanceKey = 0;

	public int curParms;
    public bool isSubjoin;
    public int subjoinParms;
	
	float lastTime;
	int range;
	int data;
    float distance;
	
    public void SpellSpecialSkillEffect(GameObject unit) {
        State unitState = unit.GetComponent<State>();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        AssignSpeSkillParms();
        // Damage is the level value plus any SkillAddition bonus for the target unit, e.g. level 2
        // gives 30 plus AddData(unitState, 2).
        float tempData = data;

        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition) {
            tempData += skillAddition.AddData(unitState, addKey);
        }

        GameObject colliderObj = UnitRange.FitUnitSphereFrame(unit, skillInfo.spellPoint, range, GetComponent<SpellTarget>());
        DiplomacyUnits diplomacyUnits = colliderObj.AddComponent<DiplomacyUnits>();
        diplomacyUnits.BaseData(gameObject, tempData, lastTime);
    }

    void AddSpecialInitiative(GameObject unit) {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = GetComponent<SpellTarget>();
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;
        AssignSpeSkillParms();
    }

    /// <summary>
    /// Once a level is fixed here, AssignSpeSkillParms uses it instead of SkillInfo.parms from then
    /// on.
    /// </summary>
    void SubjoinParms(int level) {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    void AssignSpeSkill() {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (!skillInfo.skillActive) {
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }
        // The icon is loaded only when none is set and a sprite named after this class exists
        // under skillIcon.
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name)) {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skillInfo.skillType == UnitSpace.SkillType.soul) {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    void AssignSpeSkillParms() {
        if (isSubjoin) {
            curParms = subjoinParms;
        }
        else {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // Only the upper bound is clamped; curParms must be non-negative or the table reads below
        // throw.
        if (curParms > maxParms) {
            curParms = maxParms;
        }

        lastTime = lastTimeList[curParms];
        range = rangeList[curParms];
        data = dataList[curParms];
        distance = distanceList[curParms];

        SpellParms spellParms = GetComponent<SpellParms>();
        // SpellParms must be present here, with at least curParms+1 level entries.
        spellParms.levelParms[curParms].range = range;
        spellParms.levelParms[curParms].distance = distance;
    }

    void UploadSpeSkillIniDes() {
        AssignSpeSkillParms();
        string[] args = new string[3];
        args[lastTimeKey] = lastTime.ToString();
        args[rangeKey] = range.ToString();
        args[dataKey] = data.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms) {
            skillInfo.currParms = spellParms.levelParms[curParms];
        }
        string signStr = string.Empty;
        if (GetComponent<SkillOracle>()) {
            signStr = "◆ ";
        }
        // The text is appended, so every call adds another description to skillActiveDes.
        skillInfo.skillActiveDes += signStr + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), args, fileName, desIndex.ToString());
    }
}
