/*
 * Per-level data for an area curse. On cast it spawns a sphere collider at the spell point and
 * attaches EvilAttackUnits. That component receives the no-attack time, the curse duration and the
 * damage. Level choice and the description text follow the same pattern as the other skill
 * definitions.
 */
using UnityEngine;

public class EvilAttack : MonoBehaviour {
	public string fileName = "HeroActive";
	
	public int desIndex = 50;
	public int addKey = 3;
	public int maxParms = 4;
	
	public float[] rangeList = new float[] {200, 200, 200, 200, 200};
	public int rangeKey = 0;
	
	public float[] noAtkList = new float[] {2, 2, 2, 2, 2};
	public int noAtkKey = 1;
	
	/// <summary>
	/// Curse duration per level, 8 to 12 s; the no-attack stun is a flat 2 s.
	/// </summary>
	public float[] lawTimeList = new float[] {8, 9, 10, 11, 12};
	public int lawTimeKey = 2;
	
	public float[] dataList = new float[] {24, 32, 40, 48, 56};
	public int dataKey = 3;

    public float[] distanceList = new float[] { 400.0f, 400.0f, 400.0f, 400.0f, 400.0f };
    public int distanceKey = 0;

	public int curParms;
    public bool isSubjoin;
    public int subjoinParms;
	
	float range;
	float noAtk;
	float lawTime;
	float data;
    float distance;
	
    public void SpellSpecialSkillEffect(GameObject unit) {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // AssignSpeSkillParms is not called here, so the fields must already be loaded by
        // AddSpecialInitiative or UploadSpeSkillIniDes.
        float tempData = data;

        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition) {
            // The bonus uses the State of the unit passed in.
            tempData += skillAddition.AddData(unit.GetComponent<State>(), addKey);
        }

        GameObject colliderObj = UnitRange.FitUnitSphereFrame(unit, skillInfo.spellPoint,
            range, GetComponent<SpellTarget>());
        EvilAttackUnits evilUnits = colliderObj.AddComponent<EvilAttackUnits>();
        evilUnits.BaseData(gameObject, noAtk, lawTime, tempData);
    }

    void AddSpecialInitiative(GameObject unit) {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = GetComponent<SpellTarget>();
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;
        AssignSpeSkillParms();
    }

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
        if (curParms > maxParms) {
            curParms = maxParms;
        }
        
        range = rangeList[curParms];
        noAtk = noAtkList[curParms];
        lawTime = lawTimeList[curParms];
        data = dataList[curParms];
        distance = distanceList[curParms];

        SpellParms spellParms = GetComponent<SpellParms>();
        // Both range and distance are pushed into SpellParms for the current level.
        spellParms.levelParms[curParms].range = range;
        spellParms.levelParms[curParms].distance = distance;
    }

    void UploadSpeSkillIniDes() {
        AssignSpeSkillParms();
        // Four slots, indexed by rangeKey 0, noAtkKey 1, lawTimeKey 2 and dataKey 3; distance is
        // not included.
        string[] args = new string[4];
        args[rangeKey] = range.ToString();
        args[noAtkKey] = noAtk.ToString();
        args[lawTimeKey] = lawTime.ToString();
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
        skillInfo.skillActiveDes += signStr + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), args, fileName, desIndex.ToString());
    }
}
