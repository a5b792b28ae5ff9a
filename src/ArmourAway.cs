/*
 * Holds the per-level range and defense values for a passive and registers this skill object with
 * a per-unit ArmourAwayMono, which hands both values to a halo. AssignSpeSkillParms picks the
 * level from SkillInfo.parms, or from subjoinParms after SubjoinParms, caps it at maxParms and
 * reloads the values. AddSpecialPassivity and RemoveSpecialPassivity add and remove this source on
 * the unit's trigger object. UploadSpeSkillPasDes appends the description text for the current
 * level.
 */
using UnityEngine;
using UnitSpace;

public class ArmourAway : MonoBehaviour {

	public string fileName = "HeroPassive";
	public int desIndex = 8;
	
	public int addKey = 1;
	public int maxParms = 4;
	public int curParms = 0, subjoinParms;
	public bool isSubjoin;
	//缴械范围
	public int rangeKey = 0;
	public float[] rangeList = new float[]{450,450,450,450,450};
	private float range;
	//物防
	public int defKey = 1;
	public float[] defList = new float[]{3,5,7,9,11};
	private float def;

	
	//被动效果
	void AddSpecialPassivity(GameObject unit) {
		
		// Must run before AddSource so that the mono compares against the fresh curParms.
		AssignSpeSkillParms ();
		GameObject target = unit.GetComponent<State> ().triggerCtrl.gameObject;
		ArmourAwayMono mono= target.GetComponent<ArmourAwayMono>();
		if (!mono) {
			mono=target.AddComponent<ArmourAwayMono>();
		}
		
		mono.AddSource(gameObject,this);
	}
	void RemoveSpecialPassivity(GameObject unit) {
		
		ArmourAwayMono mono= unit.GetComponent<State> ().triggerCtrl.GetComponent<ArmourAwayMono>();
		mono.RemoveSource (gameObject);
		
		
		
	}
	void SubjoinParms(int level){
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
		
	}
	
	void AssignSpeSkill() {
		
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		skillInfo.AddPassivitySpeSkill(gameObject);
		if(!skillInfo.sprite&&Resources.Load("skillIcon/"+GetType().Name)){
			skillInfo.sprite=(Sprite)Resources.Load("skillIcon/"+GetType().Name,typeof(Sprite));
		}
		//随机库的灵魂技能
		if(skillInfo.skillType==SkillType.soul){
			skillInfo.typeName=Data.LoadSkillName(fileName,desIndex.ToString());
		}
		
	}
	
	void AssignSubjoinParms(int level) {

			if (level < maxParms) {
				subjoinParms = level; 
			} else {
				// Capped one below maxParms, so with maxParms 4 a level of 5 gives 3.
				subjoinParms = maxParms - 1;
			}
			
	}
	

	void AssignSpeSkillParms() {
		int curParmsTemp = curParms;
		//附加属性赋值
		if (isSubjoin) {
			curParms = subjoinParms;
		} else {
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// For example, parms 2 gives range 450 and def 7, and parms 9 is read as 4, which gives
		// def 11.
		if (curParms > maxParms) {
			curParms = maxParms;
		}
		range = rangeList[curParms];
		def = defList[curParms];
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// Re-registers only when the level changed; the mono reapplies the values only if the new
		// level is strictly higher than the one in force.
		if (skillInfo.owner && curParmsTemp != curParms) {
			ArmourAwayMono mono = skillInfo.owner.GetComponent<State> ().triggerCtrl.GetComponent<ArmourAwayMono>();
			if(mono){
				mono.AddSource(gameObject,this);
			}
			
		}
		
	}
	
	void UploadSpeSkillPasDes() {

		AssignSpeSkillParms ();
		// Two slots, filled at rangeKey and defKey, which must be 0 and 1 in some order.
		string[] pas=new string[2];
		pas[rangeKey]=range.ToString();
		pas[defKey]=def.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		
		skillInfo.skillPassiveDes+=Data.CommonDescribe(skillInfo,GetComponent<SkillAddition>(),pas,fileName,desIndex.ToString());
		
		
	}
	//附加属性
	public float Def() {
		float temDef=def;
		SkillAddition skillAddition=gameObject.GetComponent<SkillAddition>();
		if(skillAddition){
			SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
			temDef+=skillAddition.AddData(skillInfo.owner.GetComponent<State>(),addKey);
			
		}
		return temDef;
	}
	public float Range {
		get{
			return range;
		}
		
	}
	
}
