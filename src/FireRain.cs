/*
 * Area-over-time fire skill. On cast it places a sphere frame at the spell point and attaches a
 * FireRainUnits, which damages the units inside once per second and rains missiles onto the area.
 * AssignSpeSkillParms caches duration, radius, damage and cast distance for the current level and
 * writes range and distance into SpellParms.
 */
using UnityEngine;

public class FireRain : MonoBehaviour {

	public string fileName = "UnitActive";
	public int desIndex = 10;
	
	public int addKey = 2;

	/// <summary>
	/// Per-level lists. timeKey 0, rangeKey 1 and dataKey 2 fill the three description slots, while
	/// distance only feeds SpellParms.
	/// </summary>
	public int[] timeList = new int[]{10, 10, 10, 10, 10};
	public int timeKey = 0;
	private int time;

	public float[] rangeList = new float[]{250f, 250f, 250f, 250f, 250f};
	public int rangeKey = 1;
	private float range;

	public float[] dataList = new float[]{30f, 35f, 40f, 45f, 50f};
	public int dataKey = 2;
	private float data;

	public int[] distanceList = new int[]{400,400,400,400,400};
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
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// Refreshed before use because time, range and data are read below.
		AssignSpeSkillParms();
		//伤害数据
		float newData = data;
		SkillAddition skillAddition = GetComponent<SkillAddition>();
		if(skillAddition)
			newData += skillAddition.AddData(unit.GetComponent<State>(), addKey);
		//范围内持续伤害的挂载物
		GameObject fitFrame = UnitRange.FitUnitSphereFrame(unit, skillInfo.spellPoint, range,GetComponent<SpellTarget>());
		FireRainUnits fireRain = fitFrame.AddComponent<FireRainUnits>();
		// gameObject is passed so FireRainUnits can read SkillInfo from its parent and the damage
		// type from its SpellTarget.
		fireRain.BaseData(gameObject, time, range, newData);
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
		if(isSubjoin)
			curParms = subjoinParms;
		else
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		// maxParms 4 is the last index of these five-entry lists. Level 9 therefore reads index 4,
		// data 50.
		if(curParms > maxParms) curParms = maxParms;

		time = timeList[curParms];
		range = rangeList[curParms];
		data = dataList[curParms];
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
		string[] addStr = new string[3];
		// At level 0 this builds {"10", "250", "30"}.
		addStr[timeKey] = time.ToString();
		addStr[rangeKey] = range.ToString();
		addStr[dataKey] = data.ToString();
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
