/*
 * Summons two soldiers next to a unit. The soldiers' health, attack and defence scale with that
 * unit's stats at the current level, and they follow the unit for a time. The summon time comes
 * from delayTimeList plus any SkillAddition bonus. The other methods pick the level's values,
 * register the skill in SkillInfo, and build description text.
 */
using UnityEngine;

public class FlagSoldier : MonoBehaviour {

	public int curParms = 0;	//装载等级
	
	public bool isSubjoin = false;	//是否附加
	public int subjoinParms = 0;	//附加技能等级

	public string fileName = "HeroActive";
	////对应English,不对应换数组索引///
	public int desIndex = 26;

	public int addKey =3;
	public int maxParms = 4;
	//类型名称
	public string[] typesName  = new string[]{"八旗斧兵","八旗射手"};
	//进攻加成
	public int atkRateKey = 0;
	private int atkRate;
	/// <summary>
	/// Percentages of the caster's stats added to each summon's fixed base.
	/// </summary>
	public int[] atkRateList = new int[]{0,5,10,15,20};
	//生命加成
	public int hpRateKey=1;
	private int hpRate;
	public int[] hpRateList = new int[]{10,15,20,25,30};
	//防御加成
	public int defRateKey=2;
	private int defRate;
	public int[] defRateList = new int[]{0,5,10,15,20};
	//存在延迟时间
	public int delayTimeKey=3;
	private float delayTime;
	public float[] delayTimeList = new float[]{15,15,15,15,15};
	//召唤范围
	public int rangeKey=0;
	private int range;
	public int[] rangeList = new int[]{125,125,125,125,125};


	//施放特殊技能效果
	public void SpellSpecialSkillEffect(GameObject unit)
	{
		State state = unit.GetComponent<State>();
		AssignSpeSkillParms();
		// The time value is boosted by addKey 3 and passed as the last argument to SummonNormal.
		float curData=delayTime;
		SkillAddition add = GetComponent<SkillAddition>();
		if(add)
		{
			curData += add.AddData(state,addKey);
		}
		//基本加成
		float baseAtk = state.atk*atkRate*0.01f;
		// Health is truncated to an int; e.g. HPBase plus HPMagic of 1000 at level 0 gives 100, so
		// the summon's health argument is 350.
		float baseHP = (int)((state.HPBase+state.HPMagic)*hpRate*0.01f);
		float baseDef = state.def*defRate*0.01f;

		// The spawn spot is range (125) ahead of unit.
		Vector3 point=Data.UnitForwardPoint(unit,range);
		// The birth effect uses the spot's x and z with the height of the caster's damage point.
		Skill.EffectOnPoint(new Vector3(point.x,state.damagePoint.position.y,point.z),"summonBirth");
		// Two points are requested near the spot; any other count makes both soldiers share the
		// spot itself.
		Vector3[] points =  Data.ApplyForPoints(point,1,2);
		if(points.Length !=2)
		{//如果单位存在碰撞框，导致旗兵可能无法孵化，则直接指定其释放坐标
			points = new Vector3[]{point,point};
		}

		for(int i=0;i<typesName.Length;i++)
		{
			GameObject sum = Unit.SummonNormal(typesName[i],state.playerId,points[i],state.transform.eulerAngles.y,curData);
			Unit.SummonedAddFixed(sum,250+(int)baseHP,15+(int)baseAtk,2+(int)baseDef,0,0);
			Action_Follow user = sum.GetComponent<Action_Follow>();
			// Each summon's Action_Follow targets the casting unit.
			user.Target = unit.transform;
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
			curParms = subjoinParms;
		}else//如果非附加赋值则为通用赋值
		{
			curParms=transform.parent.GetComponent<SkillInfo>().parms;
		}
		if(curParms>maxParms)
		{
			// Caps the level at maxParms so list indexing stays within five entries.
			curParms=maxParms;
		}
		hpRate=hpRateList[curParms];
		atkRate=atkRateList[curParms];
		defRate=defRateList[curParms];
		delayTime=delayTimeList[curParms];
		range = rangeList[curParms];
	}
	//显示信息
	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		// Range has key 0 like atkRate but is not put into the description, so slot 0 shows
		// atkRate.
		string[] key =  new string[4];
		key[atkRateKey] = atkRate.ToString();
		key[hpRateKey] = hpRate.ToString();
		key[defRateKey] = defRate.ToString();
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
		// The text is appended, so calling again adds a second copy.
		info.skillActiveDes = info.skillActiveDes +oracleIcon+ Data.CommonDescribe(info,GetComponent<SkillAddition>(),key,fileName,desIndex.ToString());
	}
}
