/*
 * Passive skill that holds per-level values for an attack bonus, a restore bonus, a stack cap and
 * a range, and hands them to a SameEnemyMono on the owning unit's trigger object. The level comes
 * either from the parent SkillInfo or from a fixed subjoin level, and it is capped before the
 * five-entry tables are read. When the level changes and the owner already carries a
 * SameEnemyMono, the skill registers again so the mono can switch to it.
 */
using UnityEngine;
using UnitSpace;

public class SameEnemy : MonoBehaviour
{
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroPassive";
	public int desIndex = 4;
	public int addKey = 2;
	public int maxParms = 4;
	public int atkKey = 1;										//攻击力
	public float[] atkList = new float[]{5, 7, 9, 11, 13};
	public int restoreKey = 2;										//增加属性
	public float[] restoreList = new float[]{1, 2, 3, 4, 5};
	public int timeKey = 3;
	public int[] timeList = new int[]{7, 7, 7, 7, 7};
	public int rangeKey = 0;
	public float[] rangeList = new float[]{350, 350, 350, 350, 350};
	private float atk = 0;
	private float restore = 0;
	private int time = 0;
	private float range = 0;
	/// <summary>
	/// Copies the target filters from SpellTarget to SkillInfo and computes the level values. It
	/// then finds or adds the SameEnemyMono on the unit and registers this object as a source.
	/// </summary>
	void AddSpecialPassivity(GameObject unit)
	{
		var skillInfo = transform.parent.GetComponent<SkillInfo>();
		var skillPass = GetComponent<SpellTarget>();
		skillInfo.unitType = skillPass.unitType;
		skillInfo.relaType = skillPass.relaType;
		AssignSpeSkillParms();
		var targetMag = unit.GetComponent<State>().triggerCtrl.gameObject;
		var magic = targetMag.GetComponent<SameEnemyMono>();
		if (!magic)
		{
			magic = targetMag.AddComponent<SameEnemyMono>();
		}
		magic.AddSource(gameObject, this);
	}
	void RemoveSpecialPassivity(GameObject unit)
	{
		var state = unit.GetComponent<State>();
		var magic = state.triggerCtrl.GetComponent<SameEnemyMono>();
		// A mirror image's component removed itself at its start.
		if (magic)
		{
			magic.RemoveSource(gameObject);
		}
	}
	/// <summary>
	/// Base restore for the level, plus the SkillAddition bonus for addKey read against the owner's
	/// State when that component exists.
	/// </summary>
	public float Restore()
	{
		var parms = restore;
		var skillAdd = GetComponent<SkillAddition>();
		if (skillAdd)
		{
			var skillInfo = transform.parent.GetComponent<SkillInfo>();
			parms += skillAdd.AddData(skillInfo.owner.GetComponent<State>(), addKey);
		}
		return parms;
	}
	public float Atk
	{
		get{return atk;}
	}
	public int Time
	{
		get{return time;}
	}
	public float Range
	{
		get{return range;}
	}
	/// <summary>
	/// Marks the skill as subjoined, so AssignSpeSkillParms uses this fixed level instead of
	/// SkillInfo.parms.
	/// </summary>
	void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	void AssignSpeSkill()
	{
		var skillInfo = transform.parent.GetComponent<SkillInfo>();
		skillInfo.AddPassivitySpeSkill(gameObject);
		if (!skillInfo.sprite)
		{
			// The icon named after the class is loaded only when the skill has no sprite yet.
			if (Resources.Load("skillIcon/" + GetType().Name) != null)	
			{
				skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
			}
		}
		if (skillInfo.skillType == SkillType.soul)
		{
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}
	/// <summary>
	/// Keeps the subjoin level below maxParms; with maxParms 4, a level of 6 becomes 3.
	/// </summary>
	void AssignSubjoinParms(int level)
	{
		if (level < maxParms)
		{
			subjoinParms = level;
		}
		else
		{
			subjoinParms = maxParms - 1;
		}
	}
	void AssignSpeSkillParms()
	{
		int tempParms = curParms;
		if (isSubjoin)
		{
			curParms = subjoinParms;
		}
		else
		{
			var skillInfo = transform.parent.GetComponent<SkillInfo>();
			curParms = skillInfo.parms;
		}
		// maxParms 4 is the last valid index of the five-entry tables. Level 2 gives atk 9,
		// restore 3, time 7 and range 350.
		if (curParms > maxParms)
		{
			curParms = maxParms;
		}
		atk = atkList[curParms];
		restore = restoreList[curParms];
		time = timeList[curParms];
		range = rangeList[curParms];
		var skInfo = transform.parent.GetComponent<SkillInfo>();
		// tempParms holds the level from before this call. AddSource switches only when this level
		// is higher than the one in use.
		if (skInfo.owner && tempParms != curParms)
		{
			var temp = skInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<SameEnemyMono>();
			if (temp)
			{
				temp.AddSource(gameObject, this);
			}
		}
	}
	void UploadSpeSkillPasDes()	//上传技能描述
	{
		AssignSpeSkillParms();
		// Each value goes into the slot its key names: range 0, atk 1, restore 2, time 3.
		string[] describeParms = new string[4];
		describeParms[atkKey] = atk.ToString();
		describeParms[restoreKey] = restore.ToString();
		describeParms[timeKey] = time.ToString();
		describeParms[rangeKey] = range.ToString();
		var skillInfo = transform.parent.GetComponent<SkillInfo>();
		skillInfo.skillPassiveDes += Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(),describeParms, fileName, desIndex.ToString());
	}
}
