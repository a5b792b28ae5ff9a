/*
 * Active skill that merges the two marked summoned soldiers near the spell point with the smallest
 * delayTime into one new summon. The new unit gets the caster's player and facing and lasts the
 * level's duration plus any bonus. It receives a percentage of both soldiers' summed base HP,
 * attack and defence, and takes over the first soldier's follow target. The two originals are then
 * destroyed. With fewer than two qualifying soldiers, nothing changes.
 */
using UnityEngine;

public class MergeSoldier : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 84;
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;

	public  int addKey = 1;
	public int maxParms = 4;
	public int rangeKey = 0;
	public int[] rangeList = {150, 175, 200, 225, 250}; // 合并范围
	private int range = 0;								// 合并范围
	public int rateKey = 1;
	public int[] rateList = {50, 60, 70, 80, 90}; // 属性百分比继承
	private int rate = 0;						 // 属性百分比继承
	public int lastTimeKey = 2;
	public int[] lastTimeList = {45, 45, 45, 45, 45}; // 合并兵种的持续时间
	private int lastTime = 0;						 // 合并兵种的持续时间

	public int[] distanceList = {350, 350, 350, 350, 350}; // 施法距离
	public int distanceKey = 0;
	private int distance = 0;						           // 施法距离

	public void SpellSpecialSkillEffect(GameObject unit) // 技能主动释放时的技能效果
	{
		State targetState = unit.GetComponent<State>();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

		AssignSpeSkillParms();

		// Summon duration from the level list (45) plus any SkillAddition bonus for the caster.
		float datas = lastTime;
		SkillAddition addition = GetComponent<SkillAddition>();
		if(addition)
			datas += addition.AddData(targetState, addKey);

		// Slot 0 holds the smallest delayTime found and slot 1 the second smallest; infinity marks
		// an empty slot.
		GameObject[] delayMin = new GameObject[2];
		float[] time = new float[2] {float.PositiveInfinity, float.PositiveInfinity};
		// Candidates are the units around the spell point that pass the SkillInfo unit and
		// relation filters set in AddSpecialInitiative.
		GameObject[] units = Unit.GetPointRangeUnits(unit, skillInfo.spellPoint, range, skillInfo.unitType, skillInfo.relaType);
		foreach(GameObject obj in units)
		{
			if(obj.GetComponent<MergeSoldierMark>())
			{
				SummonUnit summon = obj.GetComponent<SummonUnit>();
				// A marked unit without SummonUnit has no delayTime and is skipped.
				if(!summon)
					continue;
				// Trace with delays 30, 10, 20: 30 fills slot 0; 10 pushes 30 to slot 1 and takes
				// slot 0; 20 beats only 30 and replaces it, leaving 10 and 20. A tie with slot 0
				// goes to the else branch.
				if(summon.delayTime < time[0])
				{
					if(delayMin[0])
					{
						time[1] = time[0];
						delayMin[1] = delayMin[0];
					}
					time[0] = summon.delayTime;
					delayMin[0] = obj;
				}
				else if(summon.delayTime < time[1])
				{
					time[1] = summon.delayTime;
					delayMin[1] = obj;
				}
			}
		}

		if(delayMin[0] && delayMin[1])
		{
			// Read before the soldiers are destroyed, so the merged unit keeps following the same
			// target.
			Action_Follow follow = delayMin[0].GetComponent<Action_Follow>();
			Transform followTarget = follow.Target;
			float HPMax = 0f, atk = 0f, def = 0f;

			State state = delayMin[0].GetComponent<State>();
			HPMax += state.HPBase;
			atk += state.atkBase;
			def += state.defBase;
			state = delayMin[1].GetComponent<State>();
			HPMax += state.HPBase;
			atk += state.atkBase;
			def += state.defBase;
			
			GameObject obj = Unit.SummonNormal("trainMerge",targetState.playerId, skillInfo.spellPoint, targetState.transform.eulerAngles.y, datas);
			// Each stat is the summed base value times rate percent, truncated; e.g. HP 400 + 600
			// at rate 50 gives 500.
			Unit.SummonedAddition(obj, (int)(HPMax * rate * 0.01f), (int)(atk * rate * 0.01f), (int)(def * rate * 0.01f));

			follow = obj.GetComponent<Action_Follow>();
			follow.Target = followTarget;

			// Destroy is deferred to the end of the frame, after the new unit has been set up.
			Destroy(delayMin[0]);
			Destroy(delayMin[1]);
		}
	}

	private void AddSpecialInitiative(GameObject unit) // 技能被动初始化
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType; skillInfo.relaType = spellTarget.relaType; skillInfo.spellType = spellTarget.spellType;
		AssignSpeSkillParms();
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

	private void AssignSpeSkillParms() // 技能参数赋值
	{
		if(isSubjoin)
			curParms = subjoinParms;
		else
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		// Only the top is clamped, so level 5 uses the last entries.
		if(curParms > maxParms)
			curParms = maxParms;

		range = rangeList[curParms];
		rate = rateList[curParms];
		lastTime = lastTimeList[curParms];
		distance = distanceList[curParms];
		
		// Writes distance and range into this level's SpellParms entry, which is later copied into
		// SkillInfo.currParms.
		SpellParms spell = GetComponent<SpellParms>();
		spell.levelParms[curParms].distance = distance;
		spell.levelParms[curParms].range = range;
	}

	private void UploadSpeSkillIniDes() // 上传技能初始描述
	{
		AssignSpeSkillParms();

		string[] datas = new string[3];
		datas[rangeKey] = range.ToString();
		datas[rateKey] = rate.ToString();
		datas[lastTimeKey] = lastTime.ToString();
		
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

		SpellParms spellParms = GetComponent<SpellParms>();
		if(spellParms)
			skillInfo.currParms = spellParms.levelParms[curParms];

		string middle = string.Empty;
		if(GetComponent<SkillOracle>())
			middle = "◆ ";
		skillInfo.skillActiveDes = skillInfo.skillActiveDes + middle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), datas, fileName, desIndex.ToString());
	}
}
