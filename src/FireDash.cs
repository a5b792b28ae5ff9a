/*
 * Dash skill that sends a moving missile from the caster toward a point and carries a sphere hit
 * object with it to damage the units it touches. SpellSpecialSkillEffect refreshes the level
 * values, moves skillInfo.spellPoint out to the dash distance and launches the missile. It then
 * parents a hit object holding a FireDashUnit to that missile. AssignSpeSkillParms supplies
 * per-level range, damage and distance and also writes range and distance into SpellParms.
 */
using UnityEngine;


[RequireComponent(typeof(SpellTarget))]
[RequireComponent(typeof(SpellDeploy))]
[RequireComponent(typeof(SpellParms))]
[RequireComponent(typeof(SpellMissile))]
public class FireDash : MonoBehaviour {

	public string fileName = "UnitActive";
	public int desIndex = 5;

	public UnitSpace.DamageType damageType;
	public int addKey = 1;

	/// <summary>
	/// Per-level lists. rangeKey 0 and dataKey 1 pick the two description slots, while distance
	/// feeds only SpellParms and the dash itself.
	/// </summary>
	public int[] rangeList = new int[]{225,225,225,225,225};
	public int rangeKey = 0;
	private int range;

	public int[] dataList = new int[]{100,150,200,250,300};
	public int dataKey = 1;
	private int data;
	
	public int[] distanceList = new int[]{450,450,450,450,450};
	public int distanceKey = 0;
	private int distance;

	public int curParms;
	public int maxParms = 4;
	public bool isSubjoin = false;
	public int subjoinParms;

	//---------------------------------------------------主动型技能技能必须方法，用于实现技能特效

	/// <summary>
	/// 技能模型被释放后，技能模型展示
	/// </summary>
	/// <param name="unit">被释放单位</param>
	public void SpellSpecialSkillEffect(GameObject unit)
	{
		// Runs first because distance, range and data are all read below.
		AssignSpeSkillParms();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellMissile missile = GetComponent<SpellMissile>();

		//特效释放上的导弹信息
		skillInfo.missile = missile.MissilePoint(unit.transform.position);
		skillInfo.missile.AddComponent<MissileMove>();
		Missile dash = skillInfo.missile.GetComponent<Missile>();
		// The stored spell point is replaced by one computed from the caster position, the old
		// spell point and distance (450 at every level). The missile is sent there, with the
		// string "null" as its name argument.
		skillInfo.spellPoint = Unit.PointsDirectionDistance(unit.transform.position, skillInfo.spellPoint, distance);
		dash.SpellPointMissile(skillInfo.owner, skillInfo.spellPoint, gameObject, "null");

		//加成技能计算
		float extraValu = data;
		SkillAddition skillAddition = GetComponent<SkillAddition>();
		if(skillAddition)
			extraValu += skillAddition.AddData(unit.GetComponent<State>(), addKey);

		SpellTarget spellTarget = GetComponent<SpellTarget>();

		//冲刺挂载物
		GameObject FireDashObj = UnitRange.FitUnitSphereHit(unit, skillInfo.missile.transform.position, range, spellTarget);
		FireDashObj.transform.parent = skillInfo.missile.transform;
		FireDashUnit FireDashBoom = FireDashObj.AddComponent<FireDashUnit>();
		// The FireDashUnit receives the caster, the final damage and both types, and applies them
		// to each unit the sphere reports.
		FireDashBoom.BaseData(unit, extraValu, skillInfo.skillType, spellTarget.damageType);
	}

	/// <summary>
	/// 增加主动效果——技能目标类型及参数赋值
	/// </summary>
	/// <param name="unit">被释放单位</param>
	private void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		// Fills the SkillInfo target filters and caches the level values for later casts.
		AssignSpeSkillParms();
	}

	/// <summary>
	/// 子技能附魔参数
	/// </summary>
	/// <param name="level">等级</param>
	private void SubjoinParms(int level)
	{
		// Marks the level as enchant-fixed, so AssignSpeSkillParms reads subjoinParms instead of
		// the parent's parms.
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
		// Takes the active slot and icon only when they are still empty. The type name is loaded
		// only for soul skills.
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
		// Like FireBall, the level is capped at maxParms, so it stays within the lists.
		if(isSubjoin)
			curParms = subjoinParms;
		else
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		// maxParms defaults to 4 here, the last index of these five-entry lists. Level 7 therefore
		// reads index 4, data 300.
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
		// At level 0 this builds {"225", "100"}. If the two keys were ever set equal, the later
		// write would win.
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
