/*
 * Holds the level tables for a SpurtingAtk passive and resolves its rate and range for the current
 * level. AddSpecialPassivity registers this skill object with the unit's SpurtingAtkMono, adding
 * that component if needed, and RemoveSpecialPassivity takes it off again. AssignSpeSkillParms
 * takes the level from subjoinParms or the parent SkillInfo. UploadSpeSkillPasDes writes rate and
 * range into the description.
 */
using UnityEngine;

public class SpurtingAtk : MonoBehaviour {
	public bool isSubjoin = false;
	public int subjoinParms = 0;

	public int curParms;
	private int maxParms = 4;
	public string fileName = "UnitPassive";
	public int desIndex = 4;

	public int addKey = 0;
	public int rangeKey = 0;
	public float[] rangeList = new float[5] {225, 225, 225, 225, 225};
	private float range;
	public float Range {
		get {return range;}
	}
	
	public int rateKey = 1;
	/// <summary>
	/// Percent values: SpurtingAtkMono multiplies them by 0.01, so 15 becomes a factor of 0.15.
	/// </summary>
	public int[] rateList = new int [5] {15, 20, 25, 30, 35};
	private int rate;
	public int Rate {
		get {return rate;}
	}
	
	void AddSpecialPassivity (GameObject unit) {
		AssignSpeSkillParms();
		GameObject findUnit = unit.GetComponent<State>().triggerCtrl.gameObject;
		SpurtingAtkMono mono = findUnit.GetComponent<SpurtingAtkMono>();
		if (!mono) mono = findUnit.AddComponent<SpurtingAtkMono>();
		mono.AddSource(gameObject, this);
	}
	
	void RemoveSpecialPassivity (GameObject unit) {
		SpurtingAtkMono mono = unit.GetComponent<State>().triggerCtrl.GetComponent<SpurtingAtkMono>();
		mono.RemoveSource(gameObject);
	}
	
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
		// The cap comes from rateList, so rangeList must be at least as long. Example: level 6
		// with five entries is clamped to 4, giving rate 35 and range 225.
		maxParms = rateList.Length - 1;
		int tmp = curParms;
		if (isSubjoin) curParms = subjoinParms;
		else curParms = transform.parent.GetComponent<SkillInfo>().parms;
		if (curParms > maxParms) curParms = maxParms;

		rate = rateList[curParms];
		range = rangeList[curParms];
		
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// On a level change for an owned skill, the skill is offered again to the owner's
		// SpurtingAtkMono so the higher level can take over.
		if (skillInfo.owner && tmp != curParms) {
			SpurtingAtkMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<SpurtingAtkMono>();
			if (mono) mono.AddSource(gameObject, this);
		}
	}
	
	void UploadSpeSkillPasDes () {
		AssignSpeSkillParms();
		// rateKey and rangeKey choose the description slot of each value.
		string[] parms = new string[2];
		parms[rateKey] = rate.ToString();
		parms[rangeKey] = range.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		string oracle = string.Empty;
		if (GetComponent<SkillOracle>()) oracle = "◆ ";
		skillInfo.skillPassiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
	}
}
