/*
 * Per-level data for a skill that sends a stream of boats across an area. On cast it passes the
 * current level's range, forward distance, damage, count and duration to a DragonBoatMono on the
 * target unit's trigger object. It reuses a DragonBoatMono that is already there and adds one only
 * if none exists. Level choice and the description text follow the same pattern as the other skill
 * definitions: the level index is capped at maxParms and every entry point reloads the tables
 * first. Only delayTime changes with level; the other tables hold the same value at every level.
 */
using UnityEngine;

public class DragonBoat : MonoBehaviour {
	public string fileName = "HeroActive";
	
	public int desIndex = 75;
	public int addKey = 3;
	public int maxParms = 4;
	
	public int[] rangeList = new int[] {600, 600, 600, 600, 600};
	public int rangeKey = 0;

	public int[] countList = new int[] {5, 5, 5, 5, 5};
	public int countKey = 1;
   
	public float[] forwardList = new float[] {800, 800, 800, 800, 800};
	public int forwardKey = 2;

	public float[] dataList = new float[] {30, 30, 30, 30, 30};
	public int dataKey = 3;
    
	public float[] delayTimeList = new float[] {6, 7, 8, 9, 10};
	public int delayTimeKey = 4;

    /// <summary>
    /// distanceKey shares slot 0 with rangeKey, but distance is never written to the args, so it
    /// does not overwrite the range text.
    /// </summary>
    public int[] distanceList = new int[] { 350, 350, 350, 350, 350 };
    public int distanceKey = 0;

    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;

    int range;
	int count;
	float forward;
	float data;
	float delayTime;
    int distance;
	
    public void SpellSpecialSkillEffect(GameObject unit) {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        AssignSpeSkillParms();
        float tempData = data;

        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition) {
            // The bonus is computed from the caster's State, not the target's.
            tempData += skillAddition.AddData(skillInfo.owner.GetComponent<State>(), addKey);
        }

        State unitState = unit.GetComponent<State>();
        // An existing component is reused, and BaseData resets its timers, so a recast restarts
        // the stream instead of starting a second one.
        DragonBoatMono dragonBoat = unitState.triggerCtrl.GetComponent<DragonBoatMono>();
        if (!dragonBoat) {
            dragonBoat = (unitState.triggerCtrl.gameObject).AddComponent<DragonBoatMono>();
        }
        dragonBoat.BaseData(gameObject, range, forward, tempData, count, delayTime);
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
        count = countList[curParms];
        forward = forwardList[curParms];
        data = dataList[curParms];
        delayTime = delayTimeList[curParms];
        distance = distanceList[curParms];

        SpellParms spellParms = GetComponent<SpellParms>();
        // Only distance is copied into SpellParms; range stays local to this skill.
        spellParms.levelParms[curParms].distance = distance;
    }

    void UploadSpeSkillIniDes() {
        AssignSpeSkillParms();
        // Five slots, one per Key value 0 to 4.
        string[] args = new string[5];
        args[rangeKey] = range.ToString();
        args[countKey] = count.ToString();
        args[forwardKey] = forward.ToString();
        args[dataKey] = data.ToString();
        args[delayTimeKey] = delayTime.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms) {
            skillInfo.currParms = spellParms.levelParms[curParms];
        }
        string signStr = string.Empty;
        if (GetComponent<SkillOracle>()) {
            signStr = "◆ ";
        }
        // Appends to skillActiveDes, so repeated calls add repeated text.
        skillInfo.skillActiveDes += signStr + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), args, fileName, desIndex.ToString());
    }
}
