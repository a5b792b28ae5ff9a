/*
 * Passive skill that holds per-level values for an HP threshold percentage, a heal duration, a
 * heal amount and a cooldown. It hands them to a SunderArmorMono on the owning unit's trigger
 * object. The level comes from SkillInfo.parms or from a fixed subjoin level, and it is capped at
 * maxParms before the five-entry tables are read. When the level changes and the owner already has
 * the mono, the skill registers again so the mono can take the higher level.
 */
using UnityEngine;
using UnitSpace;

public class SunderArmor : MonoBehaviour
{
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroPassive";
	public int desIndex = 10;
	public int addKey = 2;
	public int maxParms = 4;
	public int hpRateKey = 0;										//触发生命百分比
	public float[] hpRateList = new float[]{33, 33, 33, 33, 33};
	public int timeKey = 1;											//持续时间
	public float[] timeList = new float[]{10, 10, 10, 10, 10};
	public int hpKey = 2;											//恢复生命
	public int[] hpList = new int[]{35, 40, 45, 50, 55};
	public int cdKey = 3;											//冷却时间
	public float[] cdList = new float[]{45, 45, 45, 45, 45};
	private float hpRate = 0;
	private float time = 0;
	private int hp = 0;
	private float cd = 0;
	/// <summary>
	/// Computes the level values before registering, so the mono reads current values inside
	/// AddSource.
	/// </summary>
	void AddSpecialPassivity(GameObject unit)
	{
		AssignSpeSkillParms();
		var targetMag = unit.GetComponent<State>().triggerCtrl.gameObject;
		var magic = targetMag.GetComponent<SunderArmorMono>();
		if (!magic)
		{
			magic = targetMag.AddComponent<SunderArmorMono>();
		}
		magic.AddSource(gameObject, this);
	}
	void RemoveSpecialPassivity(GameObject unit)
	{
		var state = unit.GetComponent<State>();
		var magic = state.triggerCtrl.GetComponent<SunderArmorMono>();
		magic.RemoveSource(gameObject);
	}
	/// <summary>
	/// Returned as a float so that the SkillAddition bonus for addKey, read against the owner's
	/// State, can be added to the integer base.
	/// </summary>
	public float HP()
	{
		float parms = hp;
		var skillAdd = GetComponent<SkillAddition>();
		if (skillAdd)
		{
			var skillInfo = transform.parent.GetComponent<SkillInfo>();
			parms += skillAdd.AddData(skillInfo.owner.GetComponent<State>(), addKey);
		}
		return parms;
	}
	public float HPRate
	{
		get{return hpRate;}
	}
	public float Time
	{
		get{return time;}
	}
	public float CD
	{
		get{return cd;}
	}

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
	/// Keeps the subjoin level below maxParms; with maxParms 4, a level of 5 becomes 3.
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
		// maxParms 4 is the last index of the five-entry tables. Level 1 gives threshold 33, time
		// 10, heal 40 and cooldown 45.
		if (curParms > maxParms)
		{
			curParms = maxParms;
		}
		hpRate = hpRateList[curParms];
		time = timeList[curParms];
		hp = hpList[curParms];
		cd = cdList[curParms];
		var skillInfo1 = transform.parent.GetComponent<SkillInfo>();
		// Registers again only when the level changed in this call and the owner already has the
		// mono.
		if (skillInfo1.owner && tempParms != curParms)
		{
			var temp = skillInfo1.owner.GetComponent<State>().triggerCtrl.GetComponent<SunderArmorMono>();
			if (temp)
			{
				temp.AddSource(gameObject, this);
			}
		}
	}
	void UploadSpeSkillPasDes()	//上传技能描述
	{
		AssignSpeSkillParms();
		// Slots follow the keys: threshold 0, time 1, heal 2, cooldown 3.
		string[] describeParms = new string[4];
		describeParms[hpRateKey] = hpRate.ToString();
		describeParms[timeKey] = time.ToString();
		describeParms[hpKey] = hp.ToString();
		describeParms[cdKey] = cd.ToString();
		var skillInfo = transform.parent.GetComponent<SkillInfo>();
		skillInfo.skillPassiveDes += Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(),describeParms, fileName, desIndex.ToString());
	}
}
