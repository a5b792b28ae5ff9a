/*
 * Casts a level-scaled blast that damages and stuns one target at full strength and other units in
 * range at half. AssignSpeSkillParms picks the level from a fixed subjoin level or from the parent
 * SkillInfo, and caches that level's values in private fields that casts and description text then
 * read. A cast either hits at once or launches a missile set up with the name of
 * AirExplosionMissle. Both routes end in AirExplosionEffect, which writes the hit units back to
 * SkillInfo or to the missile.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnitSpace;

[RequireComponent(typeof(SpellTarget))]
[RequireComponent(typeof(SpellDeploy))]
[RequireComponent(typeof(SpellParms))]
public class AirExplosion : MonoBehaviour
{
	public int desIndex = 0;
	//Save to root select level
	public int curParms = 0;
	//Is a subjoin
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	//The root level data
	private int data = 0;
	//The root level range data
	private int range = 0;
	public int distanceKey = 0;
	//The root level distance data
	private int distance = 0;
	public int stuneTimeKey = 0;
	//The root level enemy stune time
	private float stuneTime = 0;
	public string fileName = "UnitActive";
	public int addKey = 1;
	//Level max number
	public int maxParms = 4;
	//The injury data
	public int dataKey = 1;
	/// <summary>
	/// Each level list has five entries, so a maxParms of 4 is the last valid index, and adding a
	/// level means extending every list.
	/// </summary>
	public int[] dataList = new int[]{75,125,175,225,275};
	//The explosion range data
	public int rangeKey = 2;
	public int[] rangeList = new int[]{225,225,225,225,225};
	//the distance data
	public int[] distanceList = new int[]{250,250,250,250,250};
	//the stune time data
	public float[] stuneTimeList = new float[]{1.0f,1.5f,2.0f,2.5f,3.0f};

	/// <summary>
	/// With a SpellMissile sibling, the missile aims at SkillInfo.spellTarget when sm.isTarget is
	/// set and at unit otherwise. Without one, unit is the speller and the blast lands at once on
	/// SkillInfo.spellTarget.
	/// </summary>
	public void SpellSpecialSkillEffect(GameObject unit)
	{
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		SpellMissile spellMissile = GetComponent<SpellMissile>();
		if(spellMissile)
		{
			if(spellMissile.sm.isTarget)
			{
				info.missile = spellMissile.MissileUnit(info.spellTarget.GetComponent<State>());
			}else{
				info.missile = spellMissile.MissileUnit(unit.GetComponent<State>());
			}
			info.missile.AddComponent<MissileFly>();
			Missile missile = info.missile.GetComponent<Missile>();
			missile.SpellUnitMissile(info.owner, info.spellTarget, gameObject, "AirExplosionMissle");
		}else{
			AirExplosionEffect(unit, info.spellTarget, null);
		}
	}

	/// <summary>
	/// Its name is the string passed to SpellUnitMissile above. A destroyed or missing speller or
	/// target makes the arrival do nothing.
	/// </summary>
	private void AirExplosionMissle(GameObject missle)
	{
		Missile missile = missle.GetComponent<Missile>();
		if(!missile.speller || !missile.target)
			return ;
		AirExplosionEffect(missile.speller, missile.target, missile);
	}

	private void AirExplosionEffect(GameObject speller,GameObject target,Missile missile)
	{
		// The SkillAddition bonus is added before the halving below, so splash victims get half of
		// the bonus as well.
		float damage = data;
		SkillAddition addition = GetComponent<SkillAddition>();
		if(addition)
		{
			damage += addition.AddData(speller.GetComponent<State>(), addKey);
		}
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		State targetState = target.GetComponent<State>();
		targetState.SkillDamage(speller, damage, spellTarget.damageType, info.skillType);
		UnitBuff.StuneUnit(speller, target, stuneTime, spellTarget);
		GameObject[] units = Unit.GetRangeUnits(speller, target.transform, range, info.unitType, info.relaType);
		foreach(GameObject unit in units)
		{
			// At level 2 the target takes 175 damage and a 2.0 s stun, and each other unit takes
			// 87.5 and 1.0 s. Skipping target prevents a double hit when the range search returns
			// it.
			if(unit != target)
			{
				targetState = unit.GetComponent<State>();
				targetState.SkillDamage(speller, damage * 0.5f, spellTarget.damageType, info.skillType);
				UnitBuff.StuneUnit(speller, unit, stuneTime * 0.5f, spellTarget);
			}
		}
		// On the missile route the hit list is kept only when an end effect will use it; the
		// direct route always stores it on SkillInfo.
		if(missile)
		{
			if(missile.EndEffect.Length > 0)
			{
				missile.spellTargets = units;
				missile.TriggerMethod(missile.EndEffect);
			}
		}else{
			info.spellTargets = units;
		}
	}

	private void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		info.unitType = spellTarget.unitType;
		info.relaType = spellTarget.relaType;
		info.spellType = spellTarget.spellType;
		AssignSpeSkillParms();
	}

	private void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}

	/// <summary>
	/// This component is registered as the skill only if none is set yet. An icon is loaded only
	/// when one exists under the class name and no sprite is present.
	/// </summary>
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

	/// <summary>
	/// A subjoin level overrides SkillInfo.parms. Only the top is clamped: parms 6 with maxParms 4
	/// gives level 4, 275 damage and a 3.0 s stun. SpellParms.levelParms needs an entry at
	/// curParms.
	/// </summary>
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
		distance = distanceList[curParms];
		stuneTime = stuneTimeList[curParms];
		SpellParms spellParms = GetComponent<SpellParms>();
		spellParms.levelParms[curParms].range = range;
		spellParms.levelParms[curParms].distance = distance;
	}

	private void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		string[] parms = new string[3];
		// The slots follow the key fields: stun time at 0, damage at 1, range at 2.
		parms[dataKey] = data.ToString();
		parms[rangeKey] = range.ToString();
		parms[stuneTimeKey] = stuneTime.ToString();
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
		// The text is appended, so each call adds to whatever skillActiveDes already holds.
		info.skillActiveDes = info.skillActiveDes + mark + Data.CommonDescribe(info, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
	}
}
