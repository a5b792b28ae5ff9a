/*
 * Holds per-level tables for a summoned tornado and turns a level into radius, damage, speed
 * change, duration and cast distance values. SpellSpecialSkillEffect summons a unit of nameType
 * for the caster's player at the spell point, sets its base move speed and IsUnrivaled, and
 * attaches a TornadoUnit for periodic damage. It also configures the summon's Action_Gadabout and
 * attaches a halo carrying the negated movSpd. AssignSpeSkillParms writes the radius and distance
 * back into SpellParms, and UploadSpeSkillIniDes appends the key-indexed description.
 */
using UnityEngine;

public class Tornado : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 80;
	public int curParms;
	public bool isSubjoin;
	public int subjoinParms;
	public int addKey = 1;
	public int maxParms = 4;
	/// <summary>
	/// nameType selects what Unit.SummonNormal creates, and haloType names the halo prefab under
	/// BuffMagic.
	/// </summary>
	public string nameType = "龙卷风";
	public string haloType = "tornadoHalo";

	public int rangeKey = 0;
	/// <summary>
	/// Each table has five entries, indexed by the clamped level.
	/// </summary>
	public int[] rangeList = new int[] { 150, 175, 200, 225, 250 };

	public int dataKey = 1;
	public int[] dataList = new int[] {15, 30, 45, 60, 75};

	public int delayTimeKey = 2;
	public float[] delayTimeList = new float[] { 15.0f, 15.0f, 15.0f, 15.0f, 15.0f };

	public int movSpdKey = 3;
	public int[] movSpdList = new int[] {50, 50, 50, 50, 50};

	/// <summary>
	/// distanceKey shares slot 0 with rangeKey, but distance never enters the description.
	/// </summary>
	public int distanceKey;
	public int[] distanceList = new int[] { 350, 350, 350, 350, 350 };

	int range;
	int data;
	float delayTime;
	int movSpd;
	int distance;

	public void SpellSpecialSkillEffect(GameObject unit)
	{
		State state = unit.GetComponent<State>();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();

		float dam = data;

		SkillAddition addition = GetComponent<SkillAddition>();
		if (addition)
		{
			dam += addition.AddData(state, addKey);
		}

		Vector3 target = Data.ApplyForPoint(unit.transform.position, skillInfo.spellPoint);
		GameObject summon = Unit.SummonNormal(nameType, state.playerId, target, state.transform.eulerAngles.y, delayTime);
		// From here on, state is the summon's, so the halo below parents to the tornado's
		// haloGroup and not the caster's.
		state = summon.GetComponent<State>();
		UnitBase.MoveSpeedBase(state, 100.0f);
		state.IsUnrivaled = true;

		TornadoUnit tune = summon.AddComponent<TornadoUnit>();
		// Passing this skill object lets TornadoUnit read the damage type and target filters from
		// its SpellTarget and parent SkillInfo.
		tune.BaseData(this.gameObject, summon, range, dam);

		Action_Gadabout gadabout = summon.GetComponent<Action_Gadabout>();
		gadabout.BaseData(150.0f, 1.0f, 100);
		gadabout.isCustom = false;

		GameObject halo = (GameObject)Instantiate(Resources.Load("BuffMagic/" + haloType), skillInfo.spellPoint, Quaternion.identity);
		halo.transform.parent = state.haloGroup;
		BuffHalo h = halo.GetComponent<BuffHalo>();
		// The halo is attributed to the caster and carries the negated speed value, for example
		// -50 at every level.
		h.BaseData(unit, this.gameObject, range, new float[] { -movSpd });
	}

	void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = gameObject.GetComponent<SpellTarget>();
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
		range = rangeList[curParms];
		data = dataList[curParms];
		movSpd = movSpdList[curParms];
		delayTime = delayTimeList[curParms];
		distance = distanceList[curParms];

		// SpellParms is required here, and each call overwrites the level's range and distance
		// with these table values.
		SpellParms spell = GetComponent<SpellParms>();
		spell.levelParms[curParms].range = range;
		spell.levelParms[curParms].distance = distance;
	}

	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();

		// Four slots cover keys 0 to 3, with each key choosing where its value sits in the
		// description.
		string[] value = new string[4];
		value[rangeKey] = range.ToString();
		value[dataKey] = data.ToString();
		value[movSpdKey] = movSpd.ToString();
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

		skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), value, fileName, desIndex.ToString());
	}
}
