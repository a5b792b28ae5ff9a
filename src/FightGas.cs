/*
 * Deals level-scaled damage to every unit found in range around the casting unit, then plays a
 * fire effect on it. AssignSpeSkillParms looks up the level's damage and range from per-level
 * arrays and is rerun on each cast. AddSpecialInitiative copies in the damage type and targeting
 * filters, so it must run before a cast for the spell's damage type to apply.
 */
using UnityEngine;
using UnitSpace;

public class FightGas : MonoBehaviour
{
	//Is a subjoin
	public bool isSubjoin = false;
	public int curParms = 0;
	/// <summary>
	/// With this default of 0, any requested level clamps to 0, and only the first list entries are
	/// used unless the value is raised.
	/// </summary>
	public int maxParms = 0;
	public int subjoinParms = 0;
	//the spell Damage
	private DamageType damageType;
	//the explosion range
	public int rangeKey = 0;
	private float range = 0;
	private float data = 0;
	public string fileName = "UnitActive";
	public int desIndex = 10;
	public int addKey = 1;
	public float[] rangeList = new float[]{225,225,225,225,225};
	//The damage data
	public int dataKey = 1;
	public float[] dataList = new float[]{30,40,50,60,70};

	public void SpellSpecialSkillEffect(GameObject unit)
	{
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		float damage = data;
		SkillAddition addition = GetComponent<SkillAddition>();
		if(addition)
		{
			damage += addition.AddData(unit.GetComponent<State>(), addKey);
		}
		// The search is centred on the caster, and the units found are stored on SkillInfo as well
		// as damaged.
		info.spellTargets = Unit.GetRangeUnits(unit, unit.transform, range, info.unitType, info.relaType);
		foreach(GameObject target in info.spellTargets)
		{
			Unit.SkillDamage(unit, target, damage, damageType, info.skillType);
		}
		Skill.EffectUnit(unit, "fireBomb", 2.0f, "chest", false);
	}

	private void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		damageType = spellTarget.damageType;
		info.unitType = spellTarget.unitType;
		info.relaType = spellTarget.relaType;
		info.spellType = spellTarget.spellType;
		AssignSpeSkillParms();
	}

	/// <summary>
	/// Fixing the level here makes AssignSpeSkillParms ignore SkillInfo.parms.
	/// </summary>
	private void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}

	private void AssignSpeSkill()
	{
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		if(!info.skillActive)
		{
			info.skillActive = gameObject;
			info.scriptName = GetType().Name;
		}
		if(!info.sprite && Resources.Load("skillIcon/" + GetType().Name))
		{
			info.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
		}
		if(info.skillType == SkillType.soul)
		{
			info.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}

	private void AssignSpeSkillParms()
	{
		if(isSubjoin)
		{
			curParms = subjoinParms;
		}else{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		if(curParms > maxParms)
		{
			curParms = maxParms;
		}
		data = dataList[curParms];
		range = rangeList[curParms];
	}

	private void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		// The two slots follow the key fields: range at 0 and damage at 1. The finished text is
		// appended to skillActiveDes.
		string[] parms = new string[2];
		parms[dataKey] = data.ToString();
		parms[rangeKey] = range.ToString();
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
		if(spellParms)
		{
			info.currParms = spellParms.levelParms[curParms];
		}
		string mark = string.Empty;
		if(GetComponent<SkillOracle>())
		{
			mark = "◆ ";
		}
		info.skillActiveDes = info.skillActiveDes + mark + Data.CommonDescribe(info, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
	}
}
