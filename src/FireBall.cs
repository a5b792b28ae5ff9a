/*
 * Single-target fire damage skill that lives on a child of a SkillInfo object and reads and writes
 * that parent's state. On cast, SpellSpecialSkillEffect either launches a missile whose hit comes
 * back through FireBallMissle, or applies the damage at once. Both paths end in FireBallEffect.
 * The damage uses the cached data field, so AssignSpeSkillLevel (run from AddSpecialInitiative or
 * UploadSpeSkillIniDes) has to fill it before a cast.
 */
using UnityEngine;

[RequireComponent(typeof(SpellTarget),
				  typeof(SpellDeploy),
				  typeof(SpellParms))]
public class FireBall : MonoBehaviour {

	/// <summary>
	/// fileName and desIndex select the text entry that Data.LoadSkillName and Data.CommonDescribe
	/// read.
	/// </summary>
	public string fileName = "UnitActive";
	public int desIndex = 2;

	public int addKey;

	/// <summary>
	/// Per-level lists are indexed by the capped level. Each matching Key field is the slot in the
	/// description array that gets the value, so distanceKey 0 and dataKey 1 must stay distinct and
	/// below 2.
	/// </summary>
	public int[] distanceList = new int[]{400,400,400,400,400};
	public int distanceKey = 0;
	private int distance;

	public int[] dataList = new int[]{75,150,225,300,375};
	public int dataKey = 1;
	private int data;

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
		// With a SpellMissile component the damage waits for the hit. isTarget chooses whether the
		// missile is aimed at the stored spell target or at the unit passed in.
		if(missileShell)
		{
			if(missileShell.sm.isTarget)
				skillInfo.missile = missileShell.MissileUnit(skillInfo.spellTarget.GetComponent<State>());
			else
				skillInfo.missile = missileShell.MissileUnit(unit.GetComponent<State>());
			skillInfo.missile.AddComponent<MissileFly>();
			Missile missile = skillInfo.missile.GetComponent<Missile>();
			// The last argument matches the name of FireBallMissle below, the hit handler that
			// takes the missile object.
			missile.SpellUnitMissile(skillInfo.owner, skillInfo.spellTarget, gameObject, "FireBallMissle");
		}
		else
		{
			// Without a missile, the passed unit is the damage source and the stored spell target
			// is hit at once.
			FireBallEffect(unit, skillInfo.spellTarget, null);
		}
	}

	/// <summary>
	/// 导弹命中目标后触发的技能效果
	/// </summary>
	/// <param name="missle">导弹</param>
	private void FireBallMissle(GameObject missle)
	{
		Missile missile = missle.GetComponent<Missile>();
		// Stops if the caster or the target object no longer exists when the missile lands.
		if(!missile.speller || !missile.target) return;
		FireBallEffect(missile.speller, missile.target, missile);
	}

	/// <summary>
	/// 技能效果 
	/// </summary>
	/// <param name="source">源发体</param>
	/// <param name="target">目标</param>
	/// <param name="missile">导弹</param>
	private void FireBallEffect(GameObject source, GameObject target, Missile missile)
	{
		// Damage is data plus any SkillAddition bonus from the source's State. For example, level
		// 1 data 150 plus a bonus of 30 gives 180.
		float extraValu = data;
		SkillAddition skillAddition = GetComponent<SkillAddition>();
		if(skillAddition)
			extraValu += skillAddition.AddData(source.GetComponent<State>(), addKey);

		SpellTarget spellTarget = GetComponent<SpellTarget>();
		State state = target.GetComponent<State>();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		state.SkillDamage(source, extraValu, spellTarget.damageType, skillInfo.skillType);
		// With a missile, the target is handed on only when the missile has follow-up effects in
		// EndEffect. Without a missile, the target is written back to SkillInfo.spellTarget.
		if(missile)
		{
			if(missile.EndEffect.Length > 0)
			{
				missile.spellTarget = target;
				missile.TriggerMethod(missile.EndEffect);
			}
		}
        else
		{
			skillInfo.spellTarget = target;
		}
	}

	/// <summary>
	/// 增加主动效果——技能目标类型及参数赋值
	/// </summary>
	private void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		// Copies the target filters from SpellTarget into SkillInfo, then caches the level values
		// that later casts use.
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		AssignSpeSkillLevel();
	}

	/// <summary>
	/// 子技能附魔参数
	/// </summary>
	/// <param name="level">等级</param>
	private void SubjoinParms(int level)
	{
		// Marks the level as fixed by an enchant, so AssignSpeSkillLevel uses subjoinParms instead
		// of the parent's parms.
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
		// Claims the skill's active slot only if nothing has claimed it yet. The icon is loaded
		// from skillIcon/ plus the class name only when no sprite is set and that resource exists.
		if(!skillInfo.skillActive)
		{
			skillInfo.skillActive = gameObject;
			skillInfo.scriptName = GetType().Name;
		}
		if(!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
			skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
		if(skillInfo.skillType == UnitSpace.SkillType.soul)
		{
			// Only soul-type skills take their type name from the text file.
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}

	/// <summary>
	/// 技能参数赋值----直接对plr中规定的技能参数赋值用
	/// </summary>
	private void AssignSpeSkillLevel()
	{
		if(isSubjoin)
			curParms = subjoinParms;
		else
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		// The cap only limits from above. With maxParms at its default 0, any higher level reads
		// index 0 (data 75, distance 400); with maxParms 4, level 3 gives data 300.
		if(curParms > maxParms) curParms = maxParms;

		data = dataList[curParms];
		distance = distanceList[curParms];

		//通用数据对技能控制的参数赋值
		SpellParms spellParms = GetComponent<SpellParms>();
		// Writes the distance into this level's SpellParms entry, so that component's per-level
		// data agrees with distanceList.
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
		// Refreshes the level values first, so the text and currParms match the current level.
		AssignSpeSkillLevel();
		string[] addStr = new string[2];
		// At level 1, with maxParms at least 1, this builds {"400", "150"}.
		addStr[distanceKey] = distance.ToString();
		addStr[dataKey] = data.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
		if(spellParms)
		{
			skillInfo.currParms = spellParms.levelParms[curParms];
		}
		// Skills with a SkillOracle component get a diamond prefix. The text is appended to the
		// existing skillActiveDes rather than replacing it.
		string oracle = string.Empty;
		if(GetComponent<SkillOracle>())
			oracle = "◆ ";
		skillInfo.skillActiveDes = skillInfo.skillActiveDes + oracle + Data.CommonDescribe (skillInfo, GetComponent<SkillAddition>(), addStr, fileName, desIndex.ToString());
	}

}
