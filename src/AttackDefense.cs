/*
 * Holds the per-level attack and defense values for a passive and registers this skill object with
 * a per-unit AttackDefenseMono, which turns the values into buffs. The level comes from
 * SkillInfo.parms, or from subjoinParms after SubjoinParms, and is capped at maxParms. A changed
 * level is pushed to an existing mono. Atk adds any SkillAddition bonus on each read, while Def is
 * the plain table value.
 */
using UnityEngine;
using UnitSpace;

public class AttackDefense : MonoBehaviour {

	public string fileName = "HeroPassive";
	/// <summary>
	/// addKey has no initializer, so it is 0, and desIndex is 13.
	/// </summary>
	public int addKey,desIndex = 13;
	
	public int maxParms = 4;
	public int curParms = 0, subjoinParms;
	public bool isSubjoin;
	//攻击力
	public int atkKey;
	public float[] atkList = new float[]{10,20,30,40,50};
	private float atk;
	//物防
	public int defKey = 1;
	public float[] defList = new float[]{3,4,5,6,8};
	private float def;

	
	//被动效果
	void AddSpecialPassivity(GameObject unit) {
		
		// Refreshes the level first because AddSource compares curParms with the level in force.
		AssignSpeSkillParms ();
		GameObject target = unit.GetComponent<State> ().triggerCtrl.gameObject;
		AttackDefenseMono mono= target.GetComponent<AttackDefenseMono>();
		if (!mono) {
			mono=target.AddComponent<AttackDefenseMono>();
		}

		mono.AddSource(gameObject,this);
	}
	void RemoveSpecialPassivity(GameObject unit) {

		AttackDefenseMono mono= unit.GetComponent<State> ().triggerCtrl.GetComponent<AttackDefenseMono>();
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
				// Capped one below maxParms: with maxParms 4, a level of 4 or more gives 3.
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
		// For example, parms 3 gives atk 40 and def 6, and anything above 4 is read as 4, which
		// gives 50 and 8.
		if (curParms > maxParms) {
			curParms = maxParms;
		}
		atk = atkList[curParms];
		def = defList[curParms];
		
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if (skillInfo.owner && curParmsTemp != curParms) {
			AttackDefenseMono mono = skillInfo.owner.GetComponent<State> ().triggerCtrl.GetComponent<AttackDefenseMono>();
			if(mono){
				mono.AddSource(gameObject,this);
			}
			
		}
	}
	
	void UploadSpeSkillPasDes() {

		AssignSpeSkillParms ();
		string[] pas=new string[2];
		pas[atkKey]=atk.ToString();
		pas[defKey]=def.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		
		skillInfo.skillPassiveDes+=Data.CommonDescribe(skillInfo,GetComponent<SkillAddition>(),pas,fileName,desIndex.ToString());
		
		
	}
	//文件读取
	public float Def {
		get{
			return def;
		}
		
	}
	//附加属性
	public float Atk {
		get{
			float temAtk=atk;
			SkillAddition skillAddition=gameObject.GetComponent<SkillAddition>();
			if(skillAddition){
			SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
				// Needs SkillInfo.owner to be set, since the bonus is read from the owner's State
				// with addKey.
				temAtk+=skillAddition.AddData(skillInfo.owner.GetComponent<State>(),addKey);
				
			}
			return temAtk;
		}
		
	}

}
