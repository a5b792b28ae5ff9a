/*
 * Configures the flash thunder skill from per-level tables. When cast, it creates an area frame at
 * the spell point carrying a FlashThunderFire that strikes repeatedly inside it.
 * AssignSpeSkillParms resolves the level from SubjoinParms or the parent SkillInfo, clamps it to
 * maxParms and fills the private fields, and the casting, setup and description methods each call
 * it first. rect is the radius of the whole area and range the radius of a single strike. rect,
 * not range, is written to SpellParms as the skill range.
 */
using UnityEngine;
using UnitSpace;

public class FlashThunder : MonoBehaviour
{
	#region initiative skill common parameter
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int desIndex = 52;
	public int addKey = 4;
	public int maxParms = 4;
	#endregion

	#region special skill parameter
	public int lastTimeKey =0;
	float lastTime = 0;
	public float[] lastTimeList = new float[]{1,2,3,4,5};
	public int countKey = 1;
	int count = 0;
	public int[] countList = new int[]{5,5,5,5,5};
	public int rectKey = 2;
	int rect = 0;
	public int[] rectList = new int[] {225,225,225,225,225};
	public int rangeKey = 3;
	float range = 0;
	public float[] rangeList = new float[]{125,125,125,125,125};
	public int dataKey = 4;
	float data = 0;
	public float[] dataList = new float [] {30,35,40,45,50};
	public int distanceKey = 0;
	float distance = 0;
	public float[] distanceList = new float[] {450,450,450,450,450};
	#endregion

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		// The addition stacks on the per-strike damage: level 2 gives 40, and an addition of 5
		// makes each strike 45.
		float damageData = data;
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        if (skillAdd)
			damageData += skillAdd.AddData(unit.GetComponent<State>(), addKey);
		
		// The frame radius is rect, so at level 0 it gathers units within 225 of the spell point;
		// each strike then filters this set by range.
		GameObject colli = UnitRange.FitUnitSphereFrame (unit, info.spellPoint, rect,
            GetComponent<SpellTarget>());
        FlashThunderFire mono = colli.AddComponent<FlashThunderFire>();
        // lastTime and count together set the number of strikes: about count per second over
        // lastTime seconds.
        mono.BaseData(gameObject, lastTime, count, rect, range, damageData);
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

        // Only the upper bound is clamped; the five-entry tables cover levels 0 to 4.
        if (curParms > maxParms)
            curParms = maxParms;

		lastTime = lastTimeList[curParms];
		count = countList[curParms];
		rect = rectList[curParms];
		range = rangeList[curParms];
		data = dataList[curParms];
        distance = distanceList[curParms];

		SpellParms sp = GetComponent<SpellParms>();
		// The range given to SpellParms is the area radius rect, for example 225, not the strike
		// radius.
		sp.levelParms[curParms].range = rect;
		sp.levelParms[curParms].distance = distance;
	}
	
	void UploadSpeSkillIniDes()
    {
		AssignSpeSkillParms();

		// Five slots for keys 0 to 4; distance is not written into the description.
		string[] desData = new string[5];
		desData[lastTimeKey] = lastTime.ToString();
		desData[countKey] = count.ToString();
		desData[rectKey] = rect.ToString();
		desData[rangeKey] = range.ToString();
		desData[dataKey] = data.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
           skillInfo.currParms = spellParms.levelParms[curParms];

        string oracle = string.Empty;
        if (GetComponent<SkillOracle>())
            oracle = "◆ ";

        // Appends to the existing description, so repeated calls stack text; the diamond prefix
        // marks a SkillOracle.
        skillInfo.skillActiveDes += (oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), desData, fileName, desIndex.ToString()));
	}
}
