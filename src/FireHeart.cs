/*
 * Passive fire aura skill whose periodic work is done by a FireHeartMono on the caster's
 * triggerCtrl object. AddSpecialInitiative caches the level values and makes sure that component
 * exists. SpellSpecialSkillEffect sets stage 1, starts the component's timing with this skill and
 * its bonus, and spawns a visual effect; CancelSpecialSkillEffect undoes all three. The read-only
 * properties at the end expose the cached values, which FireHeartMono copies when timing starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireHeart : MonoBehaviour {

	public string fileName = "skillActive";
	public int desIndex = 18;

	public int addKey = 3;
	
	/// <summary>
	/// One-entry lists. The five keys 0 to 4 are distinct slots in the five-item description array.
	/// </summary>
	public int[] rateList = new int[]{10};
	public int rateKey = 4;
	private int rate;
	
	public float[] dataList = new float[]{25.0f};
	public int dataKey = 3;
	private float data;

	
	public float[] rangeList = new float[]{125f};
	public int rangeKey = 2;
	private float range;

	public float[] intervalList = new float[]{1.5f};
	public int intervalKey = 0;
	private float interval;

	public float[] hpList = new float[]{10f};
	public int hpKey = 1;
	private float hp;

	public UnitSpace.DamageType damageType;

	public int curParms;
	public int maxParms;
	public bool isSubjoin = false;
	public int subjoinParms;

	//由于mono和Missile的冲突问题，释放瞬间产生特效不能挂载上
	private GameObject lastEffect;
	
	//---------------------------------------------------被动技能技能必须方法，用于实现技能特效
	
	/// <summary>
	/// 技能模型被释放后，技能模型展示
	/// </summary>
	/// <param name="unit">被释放单位</param>
	private void SpellSpecialSkillEffect(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// Stage 1 marks the aura as on; CancelSpecialSkillEffect sets it back to 0.
		skillInfo.skillStage = 1;


		// extraValu starts at 0 and carries only the SkillAddition bonus. FireHeartMono adds it to
		// the base Valu.
		float extraValu = 0;
		SkillAddition skillAddition = GetComponent<SkillAddition>();
		if(skillAddition)
			extraValu += skillAddition.AddData(unit.GetComponent<State>(), addKey);

		State skillerState = unit.GetComponent<State>();
		// Relies on AddSpecialInitiative having added FireHeartMono to triggerCtrl. The values
		// handed over are the ones AssignSpeSkillParms cached last.
		FireHeartMono mono = skillerState.triggerCtrl.GetComponent<FireHeartMono>();
		mono.FireHeartTiming(unit,this, extraValu);

		//个人个体特效
		lastEffect = Skill.MAGIC_UNIT(unit, GetType().Name, 0);
	}

	/// <summary>
	/// 取消自身技能效果（取消技能时触发）
	/// </summary>
	/// <param name="unit">技能自身</param>
	public void CancelSpecialSkillEffect(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		skillInfo.skillStage = 0;

		State skillerState = unit.GetComponent<State>();
		FireHeartMono mono = skillerState.triggerCtrl.GetComponent<FireHeartMono>();
		// CancelTiming ignores the call unless this skill is the one the component is timing.
		mono.CancelTiming(this);

		// The effect object is released through SkillMagic before it is destroyed.
		if(lastEffect)
		{
			lastEffect.GetComponent<SkillMagic>().RemoveSkillMagic();
			Destroy(lastEffect);
		}

	}

	/// <summary>
	/// 增加主动效果——技能目标类型及参数赋值，挂载计时组件
	/// </summary>
	private void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		AssignSpeSkillParms();

		// The timer component is added only when triggerCtrl lacks one, so repeated calls reuse
		// the existing FireHeartMono.
		GameObject triggerCtrl = unit.GetComponent<State>().triggerCtrl.gameObject;
		FireHeartMono effectMono = triggerCtrl.GetComponent<FireHeartMono>();
		if(!effectMono)
			effectMono = triggerCtrl.AddComponent<FireHeartMono>();
	}

	private void RemoveSpecialInitiative(GameObject unit)
	{
		// Removing the skill cancels any running aura.
		CancelSpecialSkillEffect(unit);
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
	/// 技能参数附魔赋值
	/// </summary>
	private void AssignSubjoinParms(int level)
	{
		// Keeps the enchant level below maxParms. For example, maxParms 5 and level 7 give 4.
		if(level < maxParms)
			subjoinParms = level;
		else
			subjoinParms = maxParms - 1;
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
		// The level is used as the index without a cap, so with these one-entry lists it must be
		// 0.
		rate = rateList[curParms];
		data = dataList[curParms];
		range = rangeList[curParms];
		interval = intervalList[curParms];
		hp = hpList[curParms];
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
		string[] addStr = new string[5];
		// With the defaults the slots read interval, hp, range, data, rate, giving {"1.5", "10",
		// "125", "25", "10"}.
		addStr[rateKey] = rate.ToString();
		addStr[dataKey] = data.ToString();
		addStr[rangeKey] = range.ToString();
		addStr[intervalKey] = interval.ToString();
		addStr[hpKey] = hp.ToString();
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

	/// <summary>
	/// These getters return only what AssignSpeSkillParms cached last. Valu is the base damage
	/// before any bonus.
	/// </summary>
	public int Rate
	{
		get{return rate;}
	}
	
	public float Range
	{
		get{return range;}
	}
	
	public float Valu
	{
		get{return data;}
	}
	
	public float Interval
	{
		get{return interval;}
	}

	public UnitSpace.DamageType DamageType
	{
		get{return damageType;}
	}

	public float HP
	{
		get{return hp;}
	}


}
