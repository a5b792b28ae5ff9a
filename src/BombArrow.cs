/*
 * Deals skill damage to one target and stuns it, then deals half that damage to the other units in
 * range around the target. The effect runs either at once or when a missile arrives.
 * SpellSpecialSkillEffect either launches a missile that later calls BombArrowMissle by name, or
 * runs BombArrowEffect directly. Both paths read data, range and stuneTime, which
 * AssignSpeSkillParms fills from the level tables. The units found are stored on the missile
 * before its end effects fire, or on SkillInfo when there is no missile, and UploadSpeSkillIniDes
 * appends the level's description to SkillInfo.skillActiveDes.
 */
using UnityEngine;
using UnitSpace;

[RequireComponent (typeof(SpellTarget))]
[RequireComponent (typeof(SpellDeploy))]
[RequireComponent (typeof(SpellParms))]

public class BombArrow : MonoBehaviour {
	public string fileName = "HeroActive";
	public int desIndex = 36;
	
	public int addKey;
	public int curParms;
	public int maxParms = 4;
	public bool isSubjoin;
	public int subjoinParms;
	
	/// <summary>
	/// Per-level tables are indexed by curParms (0 to maxParms), so each needs at least maxParms +
	/// 1 entries. The Key fields choose each value's slot in the description parameter array.
	/// </summary>
	public int[] dataList = new int[]{100, 160, 220, 280, 340};//攻击力
	public int dataKey;
	private int data;
	
	public int stuneTimeKey = 1;	//眩晕时间
	public float[] stuneTimeList = new float[] {2.0f, 2.5f, 3.0f, 3.5f, 4.0f};
	private float stuneTime;
	
	public int rangeKey = 2;				//范围
	public int[] rangeList = new int[]{225, 225, 225, 225, 225};
	private int range;
	
	public int[] distanceList = new int[]{425, 425, 425, 425, 425};//范围距离
	public int distanceKey;
	private int distance;
	
	public void SpellSpecialSkillEffect (GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellMissile missile = GetComponent<SpellMissile>();
		if (missile)
		{
			// With isTarget the missile is aimed at the skill's stored spell target; otherwise it
			// is aimed at the unit passed in.
			if (missile.sm.isTarget)
			{
				skillInfo.missile = missile.MissileUnit(skillInfo.spellTarget.GetComponent<State>());
			}
			else
			{
				skillInfo.missile = missile.MissileUnit(unit.GetComponent<State>());
			}
			skillInfo.missile.AddComponent<MissileFly>();
			Missile missileBase = skillInfo.missile.GetComponent<Missile>();
			// This string must match the BombArrowMissle method name, so renaming one means
			// renaming the other.
			missileBase.SpellUnitMissile(skillInfo.owner, skillInfo.spellTarget, gameObject, "BombArrowMissle");
		}
		else
		{
			BombArrowEffect(unit, skillInfo.spellTarget, null);
		}
	}
	
	void BombArrowMissle(GameObject missle)
	{
		Missile missile = missle.GetComponent<Missile>();
		// If the speller or the target no longer exists when the missile arrives, the whole effect
		// is skipped.
		if (!missile.speller || !missile.target)
		{
			return;
		}
		BombArrowEffect(missile.speller, missile.target, missile);
	}
	
	void BombArrowEffect (GameObject speller, GameObject target, Missile missile)
	{
		// data holds whatever AssignSpeSkillParms last set, so that method must already have run
		// through AddSpecialInitiative or UploadSpeSkillIniDes. At level 2 the main target takes
		// 220 plus any addition.
		float addData = data;
		SkillAddition skillAddition = GetComponent<SkillAddition>();
		if (skillAddition)	//技能附加
		{
			addData += skillAddition.AddData(speller.GetComponent<State>(), addKey);
		}
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

		State state = target.GetComponent<State>();
		state.SkillDamage(speller, addData, spellTarget.damageType, skillInfo.skillType);
		UnitBuff.StuneUnit(speller, target, stuneTime, spellTarget);
	
		// The range search can return the main target, and the loop skips it so it is not damaged
		// twice. At level 2, every other unit within 225 takes 110.
		GameObject[] units = Unit.GetRangeUnits(speller, target.transform, (float)range, spellTarget.unitType, spellTarget.relaType);
		foreach (GameObject go in units)
		{
			if (go != target)
			{
				state = go.GetComponent<State>();
				state.SkillDamage(speller, addData * 0.5f, spellTarget.damageType, skillInfo.skillType);
			}
		}
		if (missile)
		{
			// The hit units are stored on the missile only when it has end effects to trigger.
			if (missile.EndEffect.Length > 0)
			{
				missile.spellTargets = units;
				missile.TriggerMethod(missile.EndEffect);
			}
		}
		else
		{
			skillInfo.spellTargets = units;
		}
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
	/// Fixes the level at the given value, so later refreshes use it instead of SkillInfo.parms.
	/// </summary>
	void SubjoinParms (int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	
	/// <summary>
	/// Claims the skill slot and icon only when they are still empty, so an earlier skill on the
	/// same SkillInfo keeps them.
	/// </summary>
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
		// Levels above maxParms are clamped to it; for example, parms 7 reads index 4, giving 340
		// damage and a 4.0 second stun.
		if (curParms > maxParms)
		{
			curParms = maxParms;
		}
		data = dataList[curParms];
		range = rangeList[curParms];
		distance = distanceList[curParms];
		stuneTime = stuneTimeList[curParms];
		
		SpellParms spellParms = GetComponent<SpellParms>();
		// Writes this level's range and distance back into SpellParms, so levelParms needs an
		// entry for every level.
		spellParms.levelParms[curParms].range = range;
		spellParms.levelParms[curParms].distance = distance;
	}
	
	void UploadSpeSkillIniDes ()	//发送技能初始描述
	{
		AssignSpeSkillParms();
		string[] desParameter = new string[3];
		
		// The three slots match keys 0, 1 and 2: damage, stun time and range.
		desParameter[dataKey] = data.ToString();
		desParameter[rangeKey] = range.ToString();
		desParameter[stuneTimeKey] = stuneTime.ToString();
		
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
		if (spellParms)
		{
			skillInfo.currParms = spellParms.levelParms[curParms];
		}
		string oracle = string.Empty;
		if (GetComponent<SkillOracle>())
		{
			// Skills that carry a SkillOracle get this marker in front of their description.
			oracle = "◆ ";
		}
		skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), desParameter, fileName, desIndex.ToString());
	}
}
