/*
 * Holds per-level tables for a timed attack enchantment and turns a level into rate, jump, damage,
 * stun and duration values. SpellSpecialSkillEffect reads the level and adds any SkillAddition
 * bonus. It then hands the values to a ThunderSwordMono on the caster's trigger controller,
 * creating one only when absent. UploadSpeSkillIniDes fills a description array by key and appends
 * the text to the parent SkillInfo.
 */
using UnityEngine;

public class ThunderSword : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 28;
	public int curParms;
	public bool isSubjoin;
	public int subjoinParms;
	public int addKey = 2;
	public int maxParms = 4;

	public int rateKey;
	/// <summary>
	/// Each table has five entries, indexed by the level after AssignSpeSkillParms clamps it to
	/// maxParms.
	/// </summary>
	public int[] rateList = new int[] { 3, 3, 3, 3, 3 };

	public int jumpKey = 1;
	public int[] jumpList = new int[] { 1, 2, 3, 4, 5 };

	public int dataKey = 2;
	public float[] dataList = new float[] { 25.0f, 50.0f, 75.0f, 100.0f, 125.0f };

	public int stuneKey = 3;
	public float[] stuneList = new float[] { 1.0f, 1.0f, 1.0f, 1.0f, 1.0f };

	public int delayTimeKey = 4;
	public float[] delayTimeList = new float[] { 8.0f, 8.0f, 8.0f, 8.0f, 8.0f };

	int rate;
	int jump;
	float data;
	float stune;
	float delayTime;

	public void SpellSpecialSkillEffect(GameObject unit)
	{
		AssignSpeSkillParms();

		float dam = data;

		SkillAddition addition = GetComponent<SkillAddition>();
		if (addition)
		{
			dam += addition.AddData(unit.GetComponent<State>(), addKey);
		}

		GameObject triggerCtrl = unit.GetComponent<State>().triggerCtrl.gameObject;
		// An existing ThunderSwordMono is reused, so recasting refreshes its charges and duration
		// through DelayTime instead of adding a second component.
		ThunderSwordMono mono = triggerCtrl.GetComponent<ThunderSwordMono>();
		if (!mono)
		{
			mono = triggerCtrl.AddComponent<ThunderSwordMono>();
		}

		// The damage is truncated to int here, so 50 plus a bonus of 12.7 is passed as 62.
		mono.DelayTime(this.gameObject, unit, rate, jump, (int)dam, stune, delayTime);
	}

	void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;

		AssignSpeSkillParms();
	}

	void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}

	void AssignSpeSkill()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if (!skillInfo.skillActive)
		{
			skillInfo.skillActive = this.gameObject;
			skillInfo.scriptName = this.GetType().Name;
		}
		if (!skillInfo.sprite && Resources.Load("skillIcon/" + this.GetType().Name))
		{
			skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + this.GetType().Name, typeof(Sprite));
		}
		if (skillInfo.skillType == UnitSpace.SkillType.soul)
		{
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}

	void AssignSpeSkillParms()
	{
		// A level set by SubjoinParms overrides the parent SkillInfo level.
		if (isSubjoin)
		{
			curParms = subjoinParms;
		}
		else
		{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// Levels above maxParms read the last entry, so level 6 uses index 4.
		if (curParms > maxParms)
		{
			curParms = maxParms;
		}
		rate = rateList[curParms];
		jump = jumpList[curParms];
		data = dataList[curParms];
		stune = stuneList[curParms];
		delayTime = delayTimeList[curParms];
	}

	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();

		// Each key picks the slot its value fills in the description template, covering slots 0 to
		// 4.
		string[] value = new string[5];
		value[rateKey] = rate.ToString();
		value[jumpKey] = jump.ToString();
		value[dataKey] = data.ToString();
		value[stuneKey] = stune.ToString();
		value[delayTimeKey] = delayTime.ToString();

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spell = GetComponent<SpellParms>();
		if (spell)
		{
			skillInfo.currParms = spell.levelParms[curParms];
		}

		string oracle = string.Empty;
		if (GetComponent<SkillOracle>())
		{
			oracle = "◆ ";
		}

		// The text is appended, so every call adds another description to skillActiveDes.
		skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), value, fileName, desIndex.ToString());
	}
}
