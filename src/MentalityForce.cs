/*
 * Toggle skill that, while on, adds extra damage to the owner's attacks at an MP cost per attack.
 * Turning it on sets skillStage to 1 and gives the owner's trigger object a MentalityForceMono fed
 * from this component. Turning it off sets skillStage to 0 and asks that mono to remove itself.
 * The mono reads MP and Rate() from here, so the level values must already be assigned.
 */
using UnityEngine;
using UnitSpace;

[RequireComponent (typeof(SpellTarget))]
[RequireComponent (typeof(SpellDeploy))]
[RequireComponent (typeof(SpellParms))]
public class MentalityForce : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 55;
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;

	public  int addKey = 1;
	public int maxParms = 4;
	public int mpKey = 0;
	public int[] mpList = {10, 10, 10, 10, 10}; // 每次攻击消耗mp数量
	private int mp = 0;                         // 每次攻击消耗mp数量
	public int rateKey = 1;
	/// <summary>
	/// Percent of the owner's intellect plus politics sums dealt as extra damage;
	/// MentalityForceMono scales it by 0.01.
	/// </summary>
	public float[] rateList = {30f, 40f, 50f, 60f, 70f}; // 每级加成百分比 * 智力+政务
	private float rate = 0f;							 // 每级加成百分比 * 智力+政务

	private void SpellSpecialSkillEffect(GameObject unit) // 技能主动释放时的技能效果
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		skillInfo.skillStage = 1;
		GameObject triggerCtrl = unit.GetComponent<State>().triggerCtrl.gameObject;
		MentalityForceMono mono = triggerCtrl.GetComponent<MentalityForceMono>();
		if(!mono)
			mono = triggerCtrl.AddComponent<MentalityForceMono>();
		// If another MentalityForce source already drives the mono, that source is cancelled in
		// favour of this one.
		mono.AddMentalityForce(gameObject);
	}

	public void CancelSpecialSkillEffect(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		skillInfo.skillStage = 0;
		GameObject triggerCtrl = unit.GetComponent<State>().triggerCtrl.gameObject;
		MentalityForceMono mono = triggerCtrl.GetComponent<MentalityForceMono>();
		// The mono ignores the call unless this object is its current source.
		if(mono)
			mono.RemoveMentalityForce(gameObject);
	}

	private void AddSpecialInitiative(GameObject unit) // 技能被动初始化
	{
		AssignSpeSkillParms();
	}

	private void RemoveSpecialInitiative(GameObject unit)
	{
		// Removing the skill also switches its effect off.
		CancelSpecialSkillEffect(unit);
	}

	private void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = subjoinParms = level;
	}

	private void AssignSpeSkill() // 装备初始化
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if(!skillInfo.skillActive)
		{
			skillInfo.skillActive = gameObject;
			skillInfo.scriptName = GetType().Name;
		}
		if(!skillInfo.sprite && Resources.Load("skillIcon/"+GetType().Name))
			skillInfo.sprite = (Sprite)Resources.Load("skillIcon/"+GetType().Name, typeof(Sprite));
		if(skillInfo.skillType == UnitSpace.SkillType.soul)
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
	}

	private void AssignSubjoinParms(int level)
	{
		// Stores the level without setting isSubjoin; a level of maxParms or higher becomes
		// maxParms - 1, e.g. 4 becomes 3.
		if(level < maxParms)
			subjoinParms = level;
		else
			subjoinParms = maxParms - 1;
	}

	private void AssignSpeSkillParms() // 技能参数赋值
	{
		if(isSubjoin)
			curParms = subjoinParms;
		else
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		// Only the top is clamped: level 7 uses index 4.
		if(curParms > maxParms)
			curParms = maxParms;

		mp = mpList[curParms];
		rate = rateList[curParms];
	}

	private void UploadSpeSkillIniDes() // 上传技能初始描述
	{
		AssignSpeSkillParms();

		// Two description slots indexed by mpKey and rateKey, which must be 0 and 1 in some order.
		string[] datas = new string[2];
		datas[mpKey] = mp.ToString();
		datas[rateKey] = rate.ToString();

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

		SpellParms spellParms = GetComponent<SpellParms>();
		if(spellParms)
			skillInfo.currParms = spellParms.levelParms[curParms];

		string middle = string.Empty;
		if(GetComponent<SkillOracle>())
			middle = "◆ ";
		skillInfo.skillActiveDes = skillInfo.skillActiveDes + middle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), datas, fileName, desIndex.ToString());
	}

	public float MP { get{return mp;} }

	/// <summary>
	/// Rate plus any SkillAddition bonus computed from the owner's State, still in percent; e.g. 30
	/// at level 0 before any bonus.
	/// </summary>
	public float Rate()
	{
		float datas = rate;
		SkillAddition addition = GetComponent<SkillAddition>();
		if(addition)
		{
			SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
			datas += addition.AddData(skillInfo.owner.GetComponent<State>(), addKey);
		}

		return datas;
	}
}
