/*
 * Sets up the flame bomb skill from per-level tables and, when cast, passes its numbers to a new
 * FlameBombMono effect object. AssignSpeSkillParms chooses the level, either the fixed level from
 * SubjoinParms or the parent SkillInfo's parms. It clamps that level to maxParms and copies the
 * table entries into the private fields. SpellSpecialSkillEffect, AddSpecialInitiative and
 * UploadSpeSkillIniDes each refresh those fields before reading them. The parent object must carry
 * a SkillInfo, which this class fills with targeting types, icon, name and description text.
 */
using UnityEngine;
using UnitSpace;

[RequireComponent(typeof(SpellTarget))]
[RequireComponent(typeof(SpellDeploy))]
[RequireComponent(typeof(SpellParms))]
[RequireComponent(typeof(SpellMissile))]
public class FlameBomb : MonoBehaviour
{
	#region initiative skill common parameter
	/// <summary>
	/// Level index used to read every table; each table needs maxParms + 1 entries, so with
	/// maxParms 4 the index runs from 0 to 4.
	/// </summary>
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int desIndex = 3;
	public int addKey = 2;
	public int maxParms = 4;
	#endregion

	#region special skill parameter
	public int dataKey = 1;
	int data = 0;
	/// <summary>
	/// Impact damage per level; each key field gives its value's slot in the description array
	/// built in UploadSpeSkillIniDes.
	/// </summary>
	public int [] dataList = new int[]{75,105,135,165,195};
	public int delayDataKey = 2;
	int delayData = 0;
	public int[] delayDataList = new int[] {10,15,20,25,30};
	public int rangeKey = 0;
	int range = 0;
	public int[] rangeList = new int [] {125,125,125,125,125};
	public int delayTimeKey = 3;
	float delayTime = 0;
	public float[] delayTimeList = new float[] {5,5,5,5,5};
	public int distanceKey = 0;
	int distance = 0;
	public int[] distanceList = new int[] {500,500,500,500,500};
	#endregion

    public void SpellSpecialSkillEffect(GameObject unit)
    {
		AssignSpeSkillParms();

        // The skill addition goes only to the delayed damage: at level 0 with an addition of 10,
        // impact stays 75 and delayed becomes 10 + 10 = 20.
        float damageData = 0;
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        if (skillAdd)
			damageData += skillAdd.AddData(unit.GetComponent<State>(), addKey);
		
		// Create Skill Effects Controller
		GameObject effect = new GameObject("Effect");
		effect.transform.parent = Data.levelBase;
		FlameBombMono mono = effect.AddComponent<FlameBombMono>();
        mono.BaseData(this.gameObject, unit, data, range, delayTime, delayData + damageData);
	}

	
	void AddSpecialInitiative(GameObject unit)
    {
        // Load Skill Common Parameter
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        SpellTarget target = this.GetComponent<SpellTarget>();
        info.unitType = target.unitType;
        info.relaType = target.relaType;
        info.spellType = target.spellType;

        AssignSpeSkillParms();
	}
	
	void SubjoinParms(int level)
    {
        isSubjoin = true;
	   	curParms = level;
	   	subjoinParms = level;
	}
	
	void AssignSpeSkill()
    {
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
	    if (!info.skillActive)
        {
		   	info.skillActive = this.gameObject;
		   	info.scriptName = this.GetType().Name;
		}
        	
		if (!info.sprite && Resources.Load("skillIcon/" + this.GetType().Name))	
			info.sprite = (Sprite)Resources.Load("skillIcon/" + this.GetType().Name, typeof(Sprite));

		if (info.skillType == SkillType.soul)
			info.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
	}

	void AssignSpeSkillParms()
    {
		if (isSubjoin)
            curParms = subjoinParms;
		else
            curParms = transform.parent.GetComponent<SkillInfo>().parms;

        // Only the upper bound is clamped, so a level of 7 reads the index-4 entries.
        if (curParms > maxParms)
            curParms = maxParms;

		data = dataList[curParms];
		delayData = delayDataList[curParms];
		range = rangeList[curParms];
		delayTime = delayTimeList[curParms];
        distance = distanceList[curParms];

		// Keeps the SpellParms entry for the current level in step with the range and distance
		// tables.
		SpellParms sp = GetComponent<SpellParms>();
		sp.levelParms[curParms].range = range;
		sp.levelParms[curParms].distance = distance;
	}
	
	void UploadSpeSkillIniDes()
    {
		AssignSpeSkillParms();

		// Four slots, one per written key; distance is not written, and each key must stay below 4
		// or the assignment throws.
		string[] desData = new string[4];
		desData[dataKey] = data.ToString();
		desData[delayDataKey] = delayData.ToString();
		desData[rangeKey] = range.ToString();
		desData[delayTimeKey] = delayTime.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
           skillInfo.currParms = spellParms.levelParms[curParms];

        string oracle = string.Empty;
        if (GetComponent<SkillOracle>())
            oracle = "◆ ";

        // Appends rather than replaces, so each call adds more text; the diamond prefix marks
        // skills that also carry a SkillOracle.
        skillInfo.skillActiveDes += (oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), desData, fileName, desIndex.ToString()));
	}
}
