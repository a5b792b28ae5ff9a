/*
 * Sends a missile from the caster toward a point a set distance away and hurts the units reported
 * by a sphere hit that travels with it, also changing their defence for a duration.
 * SpellSpecialSkillEffect refreshes the level values and launches the missile. It then parents the
 * object returned by UnitRange.FitUnitSphereHit to the missile and gives that object a
 * BrokenBraveryUnit carrying the duration, damage and defence. BrokenBraveryUnit reads the last
 * hit unit and the speller from that object's ColliderSphereHit each time SphereHitEffect runs.
 */
using UnityEngine;
using UnitSpace;

[RequireComponent (typeof(SpellTarget))]
[RequireComponent (typeof(SpellDeploy))]
[RequireComponent (typeof(SpellParms))]
[RequireComponent (typeof(SpellMissile))]

public class BrokenBravery : MonoBehaviour {
	public string fileName = "HeroActive";
	public int desIndex = 13;
	
	public int addKey = 3;
	public int curParms;
	public int maxParms = 4;
	public bool isSubjoin;
	public int subjoinParms;
	
	/// <summary>
	/// Level tables are indexed by curParms; level 1 gives range 125, damage 125, defence 5 and a 6
	/// second duration.
	/// </summary>
	public int[] distanceList = new int[]{350, 350, 350, 350, 350};
	public int distanceKey;
	private int distance;

	public int rangeKey = 1;
	public int[] rangeList = new int[]{125, 125, 125, 125, 125};
	private int range;
	
	public int dataKey = 2;
	public int[] dataList = new int[]{75, 125, 175, 225, 275};
	private int data;
	
	public int defKey = 3;
	public int[] defList = new int[]{3, 5, 7, 9, 11};
	private int def;
	
	public int delayTimeKey = 4;
	public float[] delayTimeList = new float[]{5.0f, 6.0f, 7.0f, 8.0f, 9f};
	private float delayTime;
		
	public void SpellSpecialSkillEffect (GameObject unit)
	{
		// Refreshing first means the values follow the current level, even if the level changed
		// after the last refresh.
		AssignSpeSkillParms();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		SpellMissile missile = GetComponent<SpellMissile>();
		skillInfo.missile = missile.MissilePoint(unit.transform.position);
		MissileMove missileMove = skillInfo.missile.AddComponent<MissileMove>();
		missileMove.offsetY = missile.sm.offSet_Y;
		Missile missileBase = skillInfo.missile.GetComponent<Missile>();
		// The point is derived from the caster and distance, which is 350 at every level. The
		// literal string "null" is passed where BombArrow passes a callback method name.
		skillInfo.spellPoint = Unit.TransformForwardDistance(unit, distance);
		missileBase.SpellPointMissile(unit, skillInfo.spellPoint, gameObject, "null");

		
		// The skill addition is added to the defence value, not to the damage. At level 1, an
		// addition of 2 gives a buff value of 7, while the damage stays 125.
		float addData = def;
		SkillAddition skillAddition = GetComponent<SkillAddition>();
		if (skillAddition)	//技能附加
		{
			addData += skillAddition.AddData(unit.GetComponent<State>(), addKey);
		}
		
		GameObject fitUnit = UnitRange.FitUnitSphereHit(unit, skillInfo.missile.transform.position, range, spellTarget);
		// Parenting to the missile makes the hit object move with the missile.
		fitUnit.transform.parent = skillInfo.missile.transform;
		BrokenBraveryUnit brokenBraveryUnit = fitUnit.AddComponent<BrokenBraveryUnit>();
		brokenBraveryUnit.BaseData(delayTime, data, addData, spellTarget.damageType, skillInfo.skillType);
	}
	
	void AddSpecialInitiative (GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		AssignSpeSkillParms();
	}
	
	/// <summary>
	/// Pins the level for this skill; AssignSpeSkillParms then reads subjoinParms instead of
	/// SkillInfo.parms.
	/// </summary>
	void SubjoinParms (int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	
	void AssignSpeSkill ()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if (!skillInfo.skillActive)
		{
			skillInfo.skillActive = gameObject;
			skillInfo.scriptName = GetType().Name;
		}
		if (!skillInfo.sprite)
		{
			if (Resources.Load ("skillIcon/" + GetType().Name))
			{
				skillInfo.sprite = (Sprite)Resources.Load ("skillIcon/" + GetType().Name, typeof(Sprite));
			}
		}
		if (skillInfo.skillType == SkillType.soul)
		{
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}
	
	void AssignSpeSkillParms ()
	{
		if (isSubjoin)
		{
			curParms = subjoinParms;
		}
		else
		{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// Levels above maxParms clamp to 4, so parms 6 uses defence 11 and a 9 second duration.
		if (curParms > maxParms)
		{
			curParms = maxParms;
		}
		def = defList[curParms];
		data = dataList[curParms];
		range = rangeList[curParms];
		distance = distanceList[curParms];
		delayTime = delayTimeList[curParms];
	}
	
	void UploadSpeSkillIniDes ()	//发送技能初始描述
	{
		AssignSpeSkillParms();
		// The five slots match keys 0 to 4: distance, range, damage, defence and duration.
		string[] desParameter = new string[5];
		
		desParameter[defKey] = def.ToString();
		desParameter[dataKey] = data.ToString();
		desParameter[rangeKey] = range.ToString();
		desParameter[distanceKey] = distance.ToString();
		desParameter[delayTimeKey] = delayTime.ToString();
		
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
		if (spellParms)
		{
			skillInfo.currParms = spellParms.levelParms[curParms];
		}
		string oracle = string.Empty;
		if (GetComponent<SkillOracle>())
		{
			oracle = "◆ ";
		}
		skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), desParameter, fileName, desIndex.ToString());
	}
}

/// <summary>
/// Holds the values from BaseData and applies them each time SphereHitEffect runs. BaseData must be
/// called first, because it also caches the ColliderSphereHit that supplies the hit unit and the
/// speller.
/// </summary>
public class BrokenBraveryUnit : MonoBehaviour
{
	private SkillType skillType;
	private DamageType damageType;
	private ColliderSphereHit mono;
	
	private float delayTime;
	private float damage;
	private float def;
	
	/// <summary>
	/// Lets the defence value be replaced after BaseData without changing the other values.
	/// </summary>
	public float Def
	{
		set{def = value;}
	}
	
	public void BaseData (float time, float damData, float defData, DamageType dType, SkillType sType)
	{
		delayTime = time;
		damage = damData;
		def = defData;
		skillType = sType;
		damageType = dType;
		mono = GetComponent<ColliderSphereHit>();
	}
	
	void SphereHitEffect ()
	{
		// Every hit uses the same def and delayTime, so a unit that is hit again receives a buff
		// with the same values.
		UnitBuff.DefendUnit(mono.LastUnit, def, delayTime);
		State state = mono.LastUnit.GetComponent<State>();
		state.SkillDamage(mono.Speller, damage, damageType, skillType);
	}
}
