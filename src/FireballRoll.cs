/*
 * Fires a rolling fireball that strikes along its path and leaves a burn. SpellSpecialSkillEffect
 * launches a missile from unit, then attaches a hit sphere to the missile so it travels with it. A
 * FireballRollHit on that sphere carries the direct damage plus the per-tick burn damage and
 * duration. AssignSpeSkillParms picks the level's values and must run before anything reads them.
 * UploadSpeSkillIniDes turns the same values into description text.
 */
using UnityEngine;

[RequireComponent(typeof(SpellTarget))]
[RequireComponent(typeof(SpellDeploy))]
[RequireComponent(typeof(SpellParms))]
[RequireComponent(typeof(SpellMissile))]

public class FireballRoll : MonoBehaviour {

	public int curParms = 0;	//装载等级

	public bool isSubjoin = false;	//是否附加
	public int subjoinParms = 0;	//附加的技能等级

	public string fileName = "HeroActive";
	public int desIndex = 69;

	public int addKey =1;
	public int maxParms = 4;

	//范围相关
	public int rangeKey=0;
	private float range;
	public float[] rangeList = new float[]{150,150,150,150,150};

	//技能数据
	public int dataKey=1;
	private float data;
	/// <summary>
	/// Direct damage per level; the burn per tick comes from extraDataList, e.g. level 0 gives 35
	/// on impact, then 15 per tick.
	/// </summary>
	public float[] dataList = new float[]{35,70,105,145,180};

	//延迟时间
	public int delayTimeKey=2;
	private float delayTime;
	public float[] delayTimeList = new float[]{8,8,8,8,8};

	//额外数据
	public int extraDataKey=3;
	private float extraData;
	public float[] extraDataList = new float[]{15,20,25,30,35};

	//释放距离
	public int distanceKey=0;
	private float distance;
	/// <summary>
	/// Distance is the missile's travel length; it is also written into SpellParms for the level.
	/// </summary>
	public float[] distanceList = new float[]{600,600,600,600,600};

	//施放特殊技能效果
	public void SpellSpecialSkillEffect(GameObject unit)
	{
		//获取作用单位
		AssignSpeSkillParms();
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		//目标特征
		SpellTarget target = GetComponent<SpellTarget>();
		//导弹
		SpellMissile missile = GetComponent<SpellMissile>();
		State state = unit.GetComponent<State>();

		//导弹相关
		info.missile = missile.MissilePoint(unit.transform.position);
		info.missile.AddComponent<MissileMove>();
		Missile m = info.missile.GetComponent<Missile>();
		// The missile's end point comes from unit's position, the spell point and the level
		// distance (600 at every level).
		Vector3 point = Unit.PointsDirectionDistance(unit.transform.position,info.spellPoint,distance);
		m.SpellPointMissile(info.owner,point,gameObject,"null");

		//基本数据
		float curData=data;
		SkillAddition add = GetComponent<SkillAddition>();
		if(add)
		{
			// The bonus is read from unit's State, the same object passed as the damage dealer
			// below.
			curData += add.AddData(state,addKey);
		}

		//区域内单位
		GameObject fireBallRoll = UnitRange.FitUnitSphereHit(unit,m.transform.position,range/2,target);
		FireballRollHit f = fireBallRoll.AddComponent<FireballRollHit>();
		// unit is handed to the hit as the speller, so both the impact and the burn damage are
		// credited to it.
		f.BaseData(unit,gameObject,curData,delayTime,extraData,info.skillType,target.damageType);
		fireBallRoll.transform.parent = m.transform;
	}
	
	//添加特殊初始属性
	void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo info=transform.parent.GetComponent<SkillInfo>();
		SpellTarget t = GetComponent<SpellTarget>();
		info.unitType = t.unitType;
		info.relaType = t.relaType;
		info.spellType = t.spellType;
		AssignSpeSkillParms();
	}

	//特殊附加
	void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	//技能相关
	void AssignSpeSkill()
	{
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		if(!info.skillActive)
		{
			info.skillActive = gameObject;
			info.scriptName = GetType().Name;
		}
		if(!info.sprite&&Resources.Load("skillIcon/"+GetType().Name))
		{
			info.sprite=Resources.Load("skillIcon/"+GetType().Name,typeof(Sprite)) as Sprite;
		}
		if(info.skillType == UnitSpace.SkillType.soul)
		{
			info.typeName=Data.LoadSkillName(fileName,desIndex.ToString());
		}
	}
	//计算具体参数
	void AssignSpeSkillParms()
	{
		if(isSubjoin)//附加参数赋值
		{
			// The attached level is used as given, without the maxParms clamp the general path
			// gets.
			curParms = subjoinParms;
		}else//如果非附加赋值则为通用赋值
		{
			curParms=Mathf.Min(transform.parent.GetComponent<SkillInfo>().parms,maxParms);
		}
		// The general level is clamped to maxParms so it stays within the lists.
		range=rangeList[curParms];
		data=dataList[curParms];
		delayTime=delayTimeList[curParms];
		extraData=extraDataList[curParms];
		distance=distanceList[curParms];
		SpellParms parms=GetComponent<SpellParms>();
		//范围信息
		parms.levelParms[curParms].range = range;
		//距离信息
		parms.levelParms[curParms].distance = distance;
	}
	//显示信息
	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		// Four slots for keys 0 to 3; distance shares slot 0 with range but is not written here,
		// so slot 0 shows range.
		string[] key =  new string[4];
		key[rangeKey] = range.ToString();
		key[dataKey] = data.ToString();
		key[delayTimeKey] = delayTime.ToString();
		key[extraDataKey] = extraData.ToString();

		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		SpellParms p = GetComponent<SpellParms>();
		if(p)
		{
			info.currParms = p.levelParms[curParms];
		}

		string oracleIcon = string.Empty;
		if(GetComponent<SkillOracle>())
		{
			oracleIcon = "◆ ";
		}
		// This appends to the existing description, so repeated calls stack text.
		info.skillActiveDes = info.skillActiveDes +oracleIcon+ Data.CommonDescribe(info,GetComponent<SkillAddition>(),key,fileName,desIndex.ToString());
	}
}
