/*
 * Casts a damaging fog. SpellSpecialSkillEffect reads the values for the current level and adds
 * any SkillAddition bonus. It then spawns a sphere frame at the SkillInfo spell point, attaches a
 * FireFogUnits that deals the damage, and parents the frame under a "fireFog" effect. Every other
 * method calls AssignSpeSkillParms first, so the level values are always current. SubjoinParms
 * switches the level source from SkillInfo.parms to a fixed attached level.
 */
using UnityEngine;

public class FireFog : MonoBehaviour
{

	public int curParms = 0;	//装载等级

	public bool isSubjoin = false;	//是否附加
	public int subjoinParms = 0;	//附加技能等级

	public string fileName = "HeroActive";
	////对应English,不对应换数组索引///
	public int desIndex = 5;

	public int addKey =1;
	public int maxParms = 4;

	//范围
	public int rangeKey=0;
	private int range;
	/// <summary>
	/// Each list holds one entry per level, indices 0 to maxParms (4), so every list needs at least
	/// five entries.
	/// </summary>
	public int[] rangeList = new int[]{150,150,150,150,150};
	//技能数据
	public int dataKey=1;
	private int data;
	public int[] dataList = new int[]{20,25,30,35,40};
	//延迟时间
	public int sprayTimeKey=2;
	private int sprayTime;
	public int[] sprayTimeList = new int[]{8,8,8,8,8};
	//释放半径
	public int distanceKey=0;
	private int distance;
	public int[] distanceList = new int[]{350,350,350,350,350};


	//施放特殊技能效果
	public void SpellSpecialSkillEffect(GameObject unit)
	{
		SkillInfo info=transform.parent.GetComponent<SkillInfo>();

		AssignSpeSkillParms();
		float curData=data;
		SkillAddition add = GetComponent<SkillAddition>();
		if(add)
		{
			// The bonus is read from the owner's State rather than from unit; at level 1 the
			// damage is 25 plus whatever AddData returns for addKey 1.
			curData += add.AddData(info.owner.GetComponent<State>(),addKey);
		}

		// The frame uses the range and sprayTime of the current level, 150 and 8 at every level
		// with these defaults.
		GameObject fireFog = UnitRange.FitUnitSphereFrame(unit,info.spellPoint,range,sprayTime,GetComponent<SpellTarget>());
		FireFogUnits f = fireFog.AddComponent<FireFogUnits>();
		f.BaseData(gameObject,curData);

		GameObject effect = Skill.EffectOnPoint(info.spellPoint,"fireFog");
		// FireFogUnits.FitUnitsOver adds EffectDelete to its parent, so this parenting is what
		// ties cleanup to the effect object.
		fireFog.transform.parent = effect.transform;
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
		// From now on AssignSpeSkillParms uses subjoinParms instead of the parent SkillInfo level.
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
		// The icon is only set when none exists and a resource named after this class is found
		// under skillIcon.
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
			curParms = subjoinParms;
		}else//如果非附加赋值则为通用赋值
		{
			curParms=transform.parent.GetComponent<SkillInfo>().parms;
		}
		if(curParms>maxParms)
		{
			// Only the upper end is clamped, e.g. a level of 7 becomes 4.
			curParms=maxParms;
		}
		range=rangeList[curParms];
		data=dataList[curParms];
		sprayTime=sprayTimeList[curParms];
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
		string[] key =  new string[3];
		// Each Key field names the description slot its value fills, so the keys must be distinct
		// and below 3, the array length.
		key[dataKey] = data.ToString();
		key[rangeKey] = range.ToString();
		key[sprayTimeKey] = sprayTime.ToString();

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
		// This appends rather than replaces, so each call adds another block, prefixed with a
		// diamond when SkillOracle is present.
		info.skillActiveDes = info.skillActiveDes +oracleIcon+ Data.CommonDescribe(info,GetComponent<SkillAddition>(),key,fileName,desIndex.ToString());
	}
}
