/*
 * Gives a fire shield to units around the caster. The units are found by SkillInfo's unitType and
 * relaType, which AddSpecialInitiative copies from SpellTarget, so it must run before a cast. Each
 * found unit gets a FlameArmourMono on its stateGroup. BaseData on that component then applies the
 * defence change, aura range, aura damage and duration.
 */
using UnityEngine;

public class FlameArmour : MonoBehaviour {
	public int curParms = 0;	//装载等级
	
	public bool isSubjoin = false;	//是否附加
	public int subjoinParms = 0;	//附加技能等级
	
	public string fileName = "HeroActive";
	public int desIndex = 43;
	
	public int addKey =3;
	public int maxParms = 4;
	//矩阵
	public int rectKey=0;
	private float rect;
	/// <summary>
	/// Search size for units receiving the armour; 350 at every level.
	/// </summary>
	public float[] rectList = new float[]{350,350,350,350,350};
	//防御削弱
	public int defKey=1;
	private float def;
	/// <summary>
	/// Defence change applied only to friendly targets, e.g. 5 at level 1 and 12 at level 4.
	/// </summary>
	public float[] defList = new float[]{3f,5f,7f,9f,12};
	//范围
	public int rangeKey=2;
	private float range;
	/// <summary>
	/// Radius of the damaging aura around each armoured unit.
	/// </summary>
	public float[] rangeList = new float[]{125,125,125,125,125};
	//技能数据
	public int dataKey=3;
	private float data;
	public float[] dataList = new float[]{15,30,45,60,75};
	//延迟时间
	public int delayTimeKey=4;
	private float delayTime;
	public float[] delayTimeList = new float[]{8,8,8,8,8};


	//施放特殊技能效果
	public void SpellSpecialSkillEffect(GameObject unit)
	{
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		float curData=data;
		SkillAddition add = GetComponent<SkillAddition>();
		if(add)
		{
			// The damage bonus is read from unit's State; e.g. level 2 gives 45 plus the addKey 3
			// addition.
			curData += add.AddData(unit.GetComponent<State>(),addKey);
		}

		GameObject[] fitUnits= UnitRange.SearchOwnerUnits(unit,2,rect,info.unitType,info.relaType);
		foreach(GameObject fitUnit in fitUnits)
		{
			State state = fitUnit.GetComponent<State>();
			// The mono is reused if present, so recasting refreshes the armour instead of stacking
			// a second one.
			FlameArmourMono mono = state.stateGroup.GetComponent<FlameArmourMono>();
			if(!mono)
			{
				mono = state.stateGroup.gameObject.AddComponent<FlameArmourMono>();
			}
			mono.BaseData(gameObject,def,range,curData,delayTime);
		}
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
			curParms = subjoinParms;
		}else//如果非附加赋值则为通用赋值
		{
			curParms=transform.parent.GetComponent<SkillInfo>().parms;
		}
		if(curParms>maxParms)
		{
			// The upper clamp keeps indexing within the five-entry lists.
			curParms=maxParms;
		}
		def=defList[curParms];
		range=rangeList[curParms];
		data=dataList[curParms];
		delayTime=delayTimeList[curParms];
		rect = rectList[curParms];
	}
	//显示信息
	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		// Five slots for keys 0 to 4, each naming the template slot its value fills.
		string[] key =  new string[5];
		key[rectKey] = rect.ToString();
		key[defKey] = def.ToString();
		key[rangeKey] = range.ToString();
		key[dataKey] = data.ToString();
		key[delayTimeKey] = delayTime.ToString();
		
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
		info.skillActiveDes = info.skillActiveDes +oracleIcon+ Data.CommonDescribe(info,GetComponent<SkillAddition>(),key,fileName,desIndex.ToString());
	}
}
