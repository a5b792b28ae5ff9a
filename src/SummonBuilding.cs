/*
 * Defines a skill that summons a building for the caster's player. Each cast refreshes the level
 * values and places the building at a point derived from the caster's position and the skill's
 * spell point, facing the caster's yaw. It then gives the building fixed hit points and attack
 * from the level tables. The same clamped values feed the description and the SpellParms cast
 * distance.
 */
using UnityEngine;
using UnitSpace;

//召唤塔楼
public class SummonBuilding : MonoBehaviour {

	public string fileName = "UnitActive";
	public int desIndex = 14;
	public int addKey = 6;

	public int maxParms = 4;
    public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
    /// <summary>
    /// Passed unchanged to Unit.SummonBuilding as the name of the unit to create.
    /// </summary>
    public string unitName = "炮塔";

    public int hpKey = 0;
    public int[] hpList = { 350, 500, 650, 800, 950 };

	public int atkKey = 1;
	public int[] atkList = { 30, 45, 60, 75, 90 };
	
	public int delayTimeKey = 2;
	/// <summary>
	/// Passed to Unit.SummonBuilding together with the position and angle on each cast.
	/// </summary>
	public float[] delayTimeList = { 30, 30, 30, 30, 30 };
	
	public int distanceKey = 3;
	public int[] distanceList = { 350, 350, 350, 350, 350 };
	
	private int hp;
	private int atk;
	private float delayTime;
	private int distance;

	public void SpellSpecialSkillEffect( GameObject unit )
	{

		State state = unit.GetComponent<State>();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// Values are refreshed first so the summon uses the current level.
		AssignSpeSkillParms();
		Vector3 spellPoint = Data.ApplyForPoint(unit.transform.position, skillInfo.spellPoint);
		GameObject myTower = Unit.SummonBuilding(unitName, state.playerId, spellPoint, state.transform.eulerAngles.y, delayTime);
        // Only hit points and attack are set; the remaining three arguments are zero.
        Unit.SummonedAddFixed(myTower, hp, atk, 0, 0, 0);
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

	void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}

	void AssignSpeSkill()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if ( !skillInfo.skillActive )
		{
			skillInfo.skillActive = gameObject ;
			skillInfo.scriptName = GetType().Name;
		}
		if (!skillInfo.sprite)
		{
			if (Resources.Load("skillIcon/" + GetType().Name))
			{ 
				skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
			}
		}
		if ( skillInfo.skillType == SkillType.soul )
		{
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}

	void AssignSpeSkillParms()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if (isSubjoin) {
			curParms = subjoinParms;
		} else {
			curParms = skillInfo.parms;
		}
        // Clamped to the last table entry; a stored level of 3 yields hp 800, atk 75, delayTime 30
        // and distance 350.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        hp = hpList[curParms];
		atk = atkList[curParms];
		delayTime = delayTimeList[curParms];
		distance = distanceList[curParms];
		SpellParms spellParms = GetComponent<SpellParms>();
		// Requires a SpellParms component with an entry for the clamped level.
		spellParms.levelParms[curParms].distance = distance;
	}

	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		// Slots are filled by key, so the array reads hp, attack, delay, for example {350, 30, 30}
		// at level 0.
		string[] iniDes = new string[3];
		iniDes[hpKey] = hp.ToString();
		iniDes[atkKey] = atk.ToString();
		iniDes[delayTimeKey] = delayTime.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
		if (spellParms) {
			skillInfo.currParms = spellParms.levelParms[curParms];
		}
		string oracle = string.Empty;
		if (GetComponent<SkillOracle>()) {
			oracle = "◆ ";
		}
		skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), iniDes, fileName, desIndex.ToString());
	}

}
