/*
 * Area fire skill aimed at a point: every unit within range of that point, filtered by SkillInfo's
 * unit and relation types, takes the same damage. If a SpellMissile component exists, a missile
 * flies to the point on cast and its hit handler FireMeteoriteMissle runs the damage. Otherwise
 * FireMeteoriteEffect runs at once. AssignSpeSkillParms supplies the level values, and
 * AddSpecialInitiative also copies into SkillInfo the target filters that the damage step reads.
 */
using UnityEngine;

[RequireComponent(typeof(SpellTarget))]
[RequireComponent(typeof(SpellDeploy))]
[RequireComponent(typeof(SpellParms))]
public class FireMeteorite : MonoBehaviour {

	public string fileName = "skillActive";
	public int desIndex = 30;

	public int addKey = 1;

	/// <summary>
	/// Per-level lists with one entry each. dataKey 1 and rangeKey 0 fill the two description
	/// slots, and distance goes only to SpellParms.
	/// </summary>
	public int[] dataList = new int[]{100};
	public int dataKey = 1;
	private int data;

	public int[] rangeList = new int[]{125};
	public int rangeKey = 0;
	private int range;

	public int[] distanceList = new int[]{350};
	public int distanceKey = 0;
	private int distance;
	/// <summary>
	/// Damage type applied to every unit hit, taken from this field rather than from SpellTarget.
	/// </summary>
	public UnitSpace.DamageType damageType;

	public int curParms;
	public int maxParms;
	public bool isSubjoin = false;
	public int subjoinParms;

	//---------------------------------------------------主动型技能技能必须方法，用于实现技能特效

	/// <summary>
	/// 技能模型被释放后，技能模型展示
	/// </summary>
	/// <param name="unit">被释放单位</param>
	public void SpellSpecialSkillEffect(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellMissile missileShell = GetComponent<SpellMissile>();
		if(missileShell)
		{
			// isTarget chooses whether the missile starts at the spell point or at the caster;
			// either way it is sent to the spell point.
			if(missileShell.sm.isTarget)
				skillInfo.missile = missileShell.MissilePoint(skillInfo.spellPoint);
			else
				skillInfo.missile = missileShell.MissilePoint(unit.transform.position);
			skillInfo.missile.AddComponent<MissileFly>();
			Missile missile = skillInfo.missile.GetComponent<Missile>();
			// The range is stored on the missile so the hit handler can read it back from there.
			missile.range = range;
			// The last argument matches the name of FireMeteoriteMissle below.
			missile.SpellPointMissile(unit,skillInfo.spellPoint, gameObject, "FireMeteoriteMissle");
		}
		else
		{
			FireMeteoriteEffect(unit, skillInfo.spellPoint, range, null);
		}
	}

	/// <summary>
	/// 导弹命中目标后触发的技能效果
	/// </summary>
	/// <param name="missle">导弹</param>
	private void FireMeteoriteMissle(GameObject missle)
	{
		Missile missile = missle.GetComponent<Missile>();
		// Only a missing caster stops the effect. The point and range come from the missile
		// itself.
		if(!missile.speller) return;
		FireMeteoriteEffect(missile.speller, missile.trackPoint, missile.range, missile);
	}

	/// <summary>
	/// 技能效果 
	/// </summary>
	/// <param name="source">源发体</param>
	/// <param name="point">技能作用中心点</param>
	/// <param name="misRange">导弹命中范围</param>
	/// <param name="missile">导弹</param>
	private void FireMeteoriteEffect(GameObject source, Vector3 point, float misRange, Missile missile)
	{
		// Damage per unit is data plus any SkillAddition bonus. For example, 100 plus a bonus of
		// 25 gives 125 to each unit in range.
		float extraValu = data;
		SkillAddition skillAddition = GetComponent<SkillAddition>();
		if(skillAddition)
			extraValu += skillAddition.AddData(source.GetComponent<State>(), addKey);
		

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		//群体宾语收集及伤害
		GameObject[] units = Unit.GetPointRangeUnits(source, point, misRange, skillInfo.unitType, skillInfo.relaType);
		foreach(GameObject target in units)
		{
			Unit.SkillDamage(source, target, extraValu, damageType, skillInfo.skillType);
		}
		// The hit units go to the missile's follow-up effects when it has any, or to
		// SkillInfo.spellTargets when there is no missile.
		if(missile)
		{
			if(missile.EndEffect.Length > 0)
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

	/// <summary>
	/// 增加主动效果——技能目标类型及参数赋值
	/// </summary>
	private void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		// Fills the SkillInfo filters that FireMeteoriteEffect reads, then caches the level
		// values.
		AssignSpeSkillParms();
	}

	/// <summary>
	/// 子技能附魔参数
	/// </summary>
	/// <param name="level">等级</param>
	private void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}

	/// <summary>
	/// 技能描述的赋值----确定技能名称和技能描述的方法函数
	/// </summary>
	private void AssignSpeSkill()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if(!skillInfo.skillActive)
		{
			skillInfo.skillActive = gameObject;
			skillInfo.scriptName = GetType().Name;
		}
		if(!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
			skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
		if(skillInfo.skillType == UnitSpace.SkillType.soul)
		{
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}

	/// <summary>
	/// 技能参数赋值----直接对plr中规定的技能参数赋值用
	/// </summary>
	private void AssignSpeSkillParms()
	{
		// The level is capped at maxParms, left at 0 since each list has only one entry.
		if(isSubjoin)
			curParms = subjoinParms;
		else
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		if(curParms > maxParms) curParms = maxParms;

		data = dataList[curParms];
		range = rangeList[curParms];
		distance = distanceList[curParms];

		//通用数据对技能控制的参数赋值
		SpellParms spellParms = GetComponent<SpellParms>();
		// Pushes range and distance into this level's SpellParms entry.
		spellParms.levelParms[curParms].range = range;
		spellParms.levelParms[curParms].distance = distance;
	}

	/// <summary>
	/// 技能描述赋值用
	/// 1.技能基础信息赋值
	/// 2.具体技能解释文本的各数值转换，一般使用：牛：{0,1},马:{string.Empty，“1”}
	/// 3.子技能附魔说明
	/// 4.基础数据赋值
	/// </summary>
	private void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		string[] addStr = new string[2];
		// With the defaults this builds {"125", "100"}.
		addStr[dataKey] = data.ToString();
		addStr[rangeKey] = range.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
		if(spellParms)
		{
			skillInfo.currParms = spellParms.levelParms[curParms];
		}
		string oracle = string.Empty;
		if(GetComponent<SkillOracle>())
			oracle = "◆ ";
		skillInfo.skillActiveDes = skillInfo.skillActiveDes + oracle + Data.CommonDescribe (skillInfo, GetComponent<SkillAddition>(), addStr, fileName, desIndex.ToString());
	}
}
