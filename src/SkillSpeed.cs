/*
 * Holds the level tables for a SkillSpeed passive and resolves its count, attack-speed and delay
 * values for the current level. AddSpecialPassivity and RemoveSpecialPassivity attach this skill
 * object to, or detach it from, the unit's SkillSpeedMono, creating that component when it is
 * missing. AssignSpeSkillParms takes the level from subjoinParms or the parent SkillInfo, clamps
 * it and reads each table. UploadSpeSkillPasDes feeds the values into the description text.
 */
using UnityEngine;

public class SkillSpeed : MonoBehaviour {

	public bool isSubjoin = false;
	public int subjoinParms = 0;

	public int curParms;
	private int maxParms = 4;
	public string fileName = "UnitPassive";
	public int desIndex = 1;

	public int countKey = 0;
	public int[] countList = new int[5] {5, 5, 5, 5, 5};
	private int count;
	public int Count {
		get {return count;}
	}
	
	public int addKey = 1;
	public int atkSpdKey = 1;
	public float[] atkSpdList = new float [5] {30f, 45f, 60f, 75f, 90f};
	private float atkSpd;
	/// <summary>
	/// Returns the table value plus any SkillAddition bonus computed from the owner's State with
	/// addKey. It is recomputed on every read, not stored.
	/// </summary>
	public float AtkSpd {
		get {
			float spd = atkSpd;
			SkillAddition skillAddition = this.GetComponent<SkillAddition>();
			if (skillAddition) {
				SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
				spd += skillAddition.AddData(skillInfo.owner.GetComponent<State>(), addKey);
			}
			return spd;
		}
	}
	public int delayKey = 2;
	public float[] delayList = new float[5] {5f, 5f, 5f, 5f, 5f};
	private float delay;
	public float Delay {
		get {return delay;}
	}

	void AddSpecialPassivity (GameObject unit) {
		AssignSpeSkillParms();
		State state = unit.GetComponent<State>();
		SkillSpeedMono mono = state.triggerCtrl.GetComponent<SkillSpeedMono>();
		if (!mono) mono = state.triggerCtrl.gameObject.AddComponent<SkillSpeedMono>();
		mono.AddSource(gameObject, this);
	}
	
	void RemoveSpecialPassivity (GameObject unit) {
		State state = unit.GetComponent<State>();
		SkillSpeedMono mono = state.triggerCtrl.GetComponent<SkillSpeedMono>();
		if (mono) mono.RemoveSource(gameObject);
	}
	
	/// <summary>
	/// Fixes the level: while isSubjoin is set, AssignSpeSkillParms uses subjoinParms instead of
	/// the SkillInfo level.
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
		// The cap comes from countList, so atkSpdList and delayList need at least as many entries.
		// Only the top is clamped: level 7 with five entries becomes 4, while a negative level is
		// left as it is.
		maxParms = countList.Length - 1;
		int tmp = curParms;
		if (isSubjoin) curParms = subjoinParms;
		else curParms = transform.parent.GetComponent<SkillInfo>().parms;
		if (curParms > maxParms) curParms = maxParms;

		count = countList[curParms];
		atkSpd = atkSpdList[curParms];
		delay = delayList[curParms];
		
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// When the level changes on a skill that already has an owner, the skill is offered again
		// to the owner's SkillSpeedMono so a higher level can become current.
		if (skillInfo.owner && tmp != curParms) {
			SkillSpeedMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<SkillSpeedMono>();
			if (mono) mono.AddSource(gameObject, this);
		}
	}
	
	void UploadSpeSkillPasDes () {
		AssignSpeSkillParms();
		string[] parms = new string[3];
		// countKey, atkSpdKey and delayKey choose which description slot each value fills.
		parms[countKey] = count.ToString();
		parms[atkSpdKey] = atkSpd.ToString();
		parms[delayKey] = delay.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		string oracle = string.Empty;
		if (GetComponent<SkillOracle>()) oracle = "◆ ";
		skillInfo.skillPassiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
	}
}
