/*
 * Holds the level tables for a Stune passive (rate, stun time, vaul and interval) and resolves
 * them for the current level. AddSpecialPassivity and RemoveSpecialPassivity register this skill
 * object with the unit's StuneMono, adding that component when it is missing. AssignSpeSkillParms
 * picks and clamps the level and reads each table. Vaul adds any SkillAddition bonus, and
 * UploadSpeSkillPasDes writes the four values into the description.
 */
using UnityEngine;

[RequireComponent (typeof(SpellTarget))]
public class Stune : MonoBehaviour {

	public int desIndex;
	public bool isSubjoin = false;
	public int subjoinParms = 0;

	public int curParms;
	private int maxParms = 4;
	public string fileName = "UnitPassive";

	public int rateKey = 0;
	public int[] rateList = new int[5] {15, 15, 15, 15, 15};
	private int rate;
	public int Rate {
		get {return rate;}
	}

	public int stuneTimeKey= 1;
	public float[] stuneTimeList = new float[5] {1.2f, 1.4f, 1.6f, 1.8f, 2f};
	private float stuneTime;
	public float StuneTime {
		get {return stuneTime;}
	}

	public int vaulKey;
	public float[] vaulList = new float[5] {30, 40, 50, 60, 70};
	public int addKey = 2;
	private float vaul;
	/// <summary>
	/// Computed on every call: the table value plus SkillAddition.AddData for the owner's State
	/// with addKey, or the table value alone when no SkillAddition is attached.
	/// </summary>
	public float Vaul () {
		float value = vaul;
		SkillAddition skillAddition = this.GetComponent<SkillAddition>();
		if (skillAddition) {
			SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
			value += skillAddition.AddData(skillInfo.owner.GetComponent<State>(), addKey);
		}
		return value;
	}
	
	public int intervalKey;
	public float[] intervalList = new float[5] {2f, 2f, 2f, 2f, 2f};
	private float interval;
	public float Interval {
		get {return interval;}
	}
	
	void AddSpecialPassivity (GameObject unit) {
		AssignSpeSkillParms();
		State state = unit.GetComponent<State>();
		StuneMono mono = state.triggerCtrl.GetComponent<StuneMono>();
		if (!mono) mono = state.triggerCtrl.gameObject.AddComponent<StuneMono>();
		mono.AddSource(gameObject, this);
	}
	
	void RemoveSpecialPassivity (GameObject unit) {
		State state = unit.GetComponent<State>();
		StuneMono mono = state.triggerCtrl.GetComponent<StuneMono>();
		if (mono) mono.RemoveSource(gameObject);
	}
	
	/// <summary>
	/// While isSubjoin is set, AssignSpeSkillParms uses this fixed level instead of the SkillInfo
	/// level.
	/// </summary>
	void SubjoinParms (int level) {
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	
	void AssignSpeSkill () {
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		skillInfo.AddPassivitySpeSkill(gameObject);
		if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
			skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
		if (skillInfo.skillType == UnitSpace.SkillType.soul)
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
	}

	// 根据参数更新技能效果
	private void AssignSpeSkillParms () {
		// The cap comes from rateList, so the other three tables must be at least as long.
		// Example: level 9 with five-entry tables is clamped to index 4, giving rate 15, vaul 70,
		// stuneTime 2 and interval 2.
		maxParms = rateList.Length - 1;
		int tmp = curParms;
		if (isSubjoin) curParms = subjoinParms;
		else curParms = transform.parent.GetComponent<SkillInfo>().parms;
		if (curParms > maxParms) curParms = maxParms;

		rate = rateList[curParms];
		vaul = vaulList[curParms];
		stuneTime = stuneTimeList[curParms];
		interval = intervalList[curParms];

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// On a level change for an owned skill, the skill is offered again to the owner's
		// StuneMono so the higher level can become current.
		if (skillInfo.owner && tmp != curParms) {
			StuneMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<StuneMono>();
			if (mono) mono.AddSource(gameObject, this);
		}
	}
	
	void UploadSpeSkillPasDes () {
		AssignSpeSkillParms();
		// Four description slots; each key field chooses where its value appears.
		string[] parms = new string[4];
		parms[rateKey] = rate.ToString();
		parms[vaulKey] = vaul.ToString();
		parms[stuneTimeKey] = stuneTime.ToString();
		parms[intervalKey] = interval.ToString();

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		string oracle = string.Empty;
		if (GetComponent<SkillOracle>()) oracle = "◆ ";
		skillInfo.skillPassiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
	}
}
