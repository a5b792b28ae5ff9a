/*
 * Active skill that refreshes its per-level values, then spawns a sphere frame at the spell point.
 * It gives that frame a MentalityAttackUnits component carrying the duration, damage step, hit
 * count and stun time. Each entry point calls AssignSpeSkillParms first, because the private
 * copies are only set from the lists at the current level. The equip and description steps write
 * this skill's icon, name and text into the parent's SkillInfo.
 */
using UnityEngine;

public class MentalityAttack : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 65;
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;

	/// <summary>
	/// Slot passed to SkillAddition.AddData when the bonus added to the damage percent is computed.
	/// </summary>
	public  int addKey = 2;
	public int maxParms = 4;
	/// <summary>
	/// Each *Key gives that value's slot in the five-entry description array built by
	/// UploadSpeSkillIniDes, so the keys must be distinct and below 5.
	/// </summary>
	public int rangeKey = 0;
	/// <summary>
	/// Per-level lists are indexed by curParms, so each needs at least maxParms + 1 entries.
	/// </summary>
	public float[] rangeList = {350f, 350f, 350f, 350f, 350f}; // 鼓舞范围
	public int lastTimeKey = 1;
	public float[] lastTimeList = {15f, 15f, 15f, 15f, 15f}; // 鼓舞持续时间
	public int damageKey = 2;
	public float[] damageList = {5f, 7f, 9f, 11f, 13f}; // 每次攻击提升伤害比 %
	public int timeKey = 3;
	public int[] timeList = {5, 5, 5, 5, 5}; // 使触发眩晕效果的次数
	public int stuneTimeKey = 4;
	public float[] stuneTimeList = {2f, 2f, 2.5f, 2.5f, 3f}; // 眩晕持续时间	

	private float range = 0f; // 鼓舞范围
	private float lastTime = 0f; // 鼓舞持续时间
	private float damage = 0f; // 每次攻击提升伤害比
	private int time = 0; //使触发眩晕效果的次数
	private float stuneTime = 0f; // 眩晕持续时间

	public float[] distanceList = {450f, 450f, 450f, 450f, 450f}; // 施法距离
	public int distanceKey = 0;
	private float distance = 0f;						           // 施法距离

	public void SpellSpecialSkillEffect(GameObject unit) // 技能主动释放时的技能效果
	{
		State targetState = unit.GetComponent<State>();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

		AssignSpeSkillParms();

		// Damage percent plus any SkillAddition bonus for the caster's State; e.g. level 2 gives
		// 9, which MentalityAttackUnit later scales to 0.09.
		float datas = this.damage;
		SkillAddition addition = GetComponent<SkillAddition>();
		if(addition)
			datas += addition.AddData(targetState, addKey);

		// The frame is centred on the SkillInfo spell point with the level's range; the component
		// added next holds the values it passes to each unit found.
		GameObject obj = UnitRange.FitUnitSphereFrame(unit, skillInfo.spellPoint, range, GetComponent<SpellTarget>());
		MentalityAttackUnits mono = obj.AddComponent<MentalityAttackUnits>();
		mono.BaseData(unit, gameObject, lastTime, datas, time, stuneTime); // 按数据添加效果
	}

	private void AddSpecialInitiative(GameObject unit) // 技能被动初始化
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		// Copies the targeting filters from SpellTarget into SkillInfo before the level values are
		// refreshed.
		skillInfo.unitType = spellTarget.unitType; skillInfo.relaType = spellTarget.relaType; skillInfo.spellType = spellTarget.spellType;
		AssignSpeSkillParms();
	}

	private void SubjoinParms(int level)
	{
		isSubjoin = true;
		// Pins the level that AssignSpeSkillParms uses, overriding SkillInfo.parms from then on.
		curParms = subjoinParms = level;
	}

	private void AssignSpeSkill() // 装备初始化
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// Claims the SkillInfo slot only when no other component has; the icon is loaded only when
		// none is set and the resource exists.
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

	private void AssignSpeSkillParms() // 技能参数赋值
	{
		if(isSubjoin)
			curParms = subjoinParms;
		else
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		// Clamps only the top: a level of 6 becomes 4, the last index of each five-entry list.
		if(curParms > maxParms)
			curParms = maxParms;

		range = rangeList[curParms];
		lastTime = lastTimeList[curParms];
		damage = damageList[curParms];
		time = timeList[curParms];
		stuneTime = stuneTimeList[curParms];
		distance = distanceList[curParms];
		
		// Writes range and distance into this level's SpellParms entry, which UploadSpeSkillIniDes
		// then copies into SkillInfo.currParms.
		SpellParms spell = GetComponent<SpellParms>();
		spell.levelParms[curParms].range = range;
		spell.levelParms[curParms].distance = distance;
	}

	private void UploadSpeSkillIniDes() // 上传技能初始描述
	{
		AssignSpeSkillParms();

		string[] datas = new string[5];
		datas[rangeKey] = range.ToString();
		datas[lastTimeKey] = lastTime.ToString();
		datas[damageKey] = damage.ToString();
		datas[timeKey] = time.ToString();
		datas[stuneTimeKey] = stuneTime.ToString();

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

		SpellParms spellParms = GetComponent<SpellParms>();
		if(spellParms)
			skillInfo.currParms = spellParms.levelParms[curParms];

		string middle = string.Empty;
		if(GetComponent<SkillOracle>())
			middle = "◆ ";
		// Appends rather than replaces, so each call adds another description to skillActiveDes;
		// the ◆ prefix marks a SkillOracle component.
		skillInfo.skillActiveDes = skillInfo.skillActiveDes + middle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), datas, fileName, desIndex.ToString());
	}
}
