/*
 * Holds per-level tables for an area bombardment skill and turns a level into area size, shot
 * count, blast range, damage, defence, duration and cast distance values. SpellSpecialSkillEffect
 * builds a sphere frame of radius rect at the spell point and attaches a TigerCannonFire that
 * fires the shells. AssignSpeSkillParms also writes the area and cast distance back into
 * SpellParms. UploadSpeSkillIniDes appends a description built from the key-indexed values.
 */
using UnityEngine;

public class TigerCannon : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 32;
	public int curParms;
	public bool isSubjoin;
	public int subjoinParms;
	/// <summary>
	/// addKey has the same value as dataKey, the slot of the damage value.
	/// </summary>
	public int addKey = 3;
	public int maxParms = 4;

	public int rectKey;
	/// <summary>
	/// Each table has five entries, indexed by the level after clamping to maxParms.
	/// </summary>
	public float[] rectList = new float[] { 250.0f, 250.0f, 250.0f, 250.0f, 250.0f };

	public int timeKey = 1;
	public int[] timeList = new int[] { 10, 10, 10, 10, 10 };

	public int rangeKey = 2;
	public float[] rangeList = new float[] { 90.0f, 90.0f, 90.0f, 90.0f, 90.0f };

	public int dataKey = 3;
	public float[] dataList = new float[] { 50.0f, 65.0f, 80.0f, 95.0f, 105.0f };

	public int defKey = 4;
	public float[] defList = new float[] { 3.0f, 4.0f, 5.0f, 6.0f, 7.0f };

	public int layKey = 5;
	public float[] layList = new float[] { 3.0f, 3.0f, 3.0f, 3.0f, 3.0f };

	public int delayTimeKey = 6;
	public float[] delayTimeList = new float[] { 5.0f, 5.0f, 5.0f, 5.0f, 5.0f };

	/// <summary>
	/// distanceKey shares slot 0 with rectKey, but distance never enters the description array.
	/// </summary>
	public int distanceKey;
	public int[] distanceList = new int[] { 350, 350, 350, 350, 350 };

	float rect;
	int time;
	float range;
	float data;
	float def;
	float lay;
	float delayTime;
	int distance;

	public void SpellSpecialSkillEffect(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();

		float dam = data;

		SkillAddition addition = GetComponent<SkillAddition>();
		if (addition)
		{
			dam += addition.AddData(unit.GetComponent<State>(), addKey);
		}

		SpellTarget spellTarget = GetComponent<SpellTarget>();
		// The frame is centred on the spell point with radius rect, and its units are what the
		// shells later hit.
		GameObject fireGroup = UnitRange.FitUnitSphereFrame(unit, skillInfo.spellPoint, rect, spellTarget);
		TigerCannonFire gun = fireGroup.AddComponent<TigerCannonFire>();
		// lay is not passed on and appears only in the description.
		gun.BaseData(unit, rect, time, range, dam, def, delayTime, skillInfo.skillType, spellTarget.damageType);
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
		if (!skillInfo.skillActive)
		{
			skillInfo.skillActive = this.gameObject;
			skillInfo.scriptName = this.GetType().Name;
		}
		if (!skillInfo.sprite && Resources.Load("skillIcon/" + this.GetType().Name))
		{
			skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + this.GetType().Name, typeof(Sprite));
		}
		if (skillInfo.skillType == UnitSpace.SkillType.soul)
		{
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}

	void AssignSpeSkillParms()
	{
		// A level set by SubjoinParms overrides the parent SkillInfo level, and levels above
		// maxParms read the entry at maxParms.
		if (isSubjoin)
		{
			curParms = subjoinParms;
		}
		else
		{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		if (curParms > maxParms)
		{
			curParms = maxParms;
		}
		rect = rectList[curParms];
		time = timeList[curParms];
		data = dataList[curParms];
		range = rangeList[curParms];
		def = defList[curParms];
		lay = layList[curParms];
		delayTime = delayTimeList[curParms];
		distance = distanceList[curParms];

		// SpellParms is required here, and each call overwrites the level entry so its range and
		// distance follow these tables.
		SpellParms spell = GetComponent<SpellParms>();
		spell.levelParms[curParms].range = rect;
		spell.levelParms[curParms].distance = distance;
	}

	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();

		// Seven slots cover keys 0 to 6, and each key picks where its value sits in the
		// description template.
		string[] value = new string[7];
		value[rectKey] = rect.ToString();
		value[timeKey] = time.ToString();
		value[dataKey] = data.ToString();
		value[rangeKey] = range.ToString();
		value[defKey] = def.ToString();
		value[layKey] = lay.ToString();
		value[delayTimeKey] = delayTime.ToString();

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spell = GetComponent<SpellParms>();
		if (spell)
		{
			skillInfo.currParms = spell.levelParms[curParms];
		}

		string oracle = string.Empty;
		if (GetComponent<SkillOracle>())
		{
			oracle = "◆ ";
		}

		// The text is appended, so each call adds another description.
		skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), value, fileName, desIndex.ToString());
	}
}
