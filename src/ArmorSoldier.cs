/*
 * Holds the per-level range, attack speed and defense values for an aura passive and feeds the
 * chosen level to a per-unit ArmorSoldierMono. AssignSpeSkillParms picks the level from the parent
 * SkillInfo.parms, or from subjoinParms once SubjoinParms has run, and reloads the three values.
 * AddSpecialPassivity and RemoveSpecialPassivity register and unregister this skill object on the
 * unit's trigger object. AtkSpd adds any SkillAddition bonus on each read, so it can change
 * without a level change.
 */
using UnityEngine;
using UnitSpace;
public class ArmorSoldier : MonoBehaviour {

	public string fileName = "HeroPassive";
	public int desIndex = 20;
	
	public int addKey = 1;
	public int maxParms = 4;
	public int curParms = 0, subjoinParms;
	public bool isSubjoin;
	//攻击范围
	public int rangeKey = 0;
	/// <summary>
	/// Each list holds one value per level and is indexed by curParms, so its five entries cover
	/// levels 0 through 4 (maxParms).
	/// </summary>
	public float[] rangeList = new float[]{500,500,500,500,500};
	private float range;
	//攻速
	public int atkSpdKey = 1;
	public float[] atkSpdList = new float[]{15,20,25,30,35};
	private float atkSpd;
	//物防
	public int defKey = 2;
	public float[] defList = new float[]{3,5,7,9,11};
	private float def;

	
	//被动效果
	void AddSpecialPassivity(GameObject unit) {
		
		// Runs first so that curParms is current before AddSource compares it with the level the
		// mono already applies.
		AssignSpeSkillParms ();
		GameObject target = unit.GetComponent<State> ().triggerCtrl.gameObject;
		ArmorSoldierMono mono= target.GetComponent<ArmorSoldierMono>();
		if (!mono) {
			mono=target.AddComponent<ArmorSoldierMono>();
		}
		
		// Calling this again for a source that is already listed adds no second entry, because
		// AddSource checks for duplicates.
		mono.AddSource(gameObject,this);
	}
	void RemoveSpecialPassivity(GameObject unit) {
		
		ArmorSoldierMono mono= unit.GetComponent<State> ().triggerCtrl.GetComponent<ArmorSoldierMono>();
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
				// Levels at or above maxParms are capped one below it: with maxParms 4, level 6
				// gives subjoinParms 3.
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
		// Clamped to maxParms; for example, parms 7 is read as 4, which gives range 500, atkSpd 35
		// and def 11.
		if (curParms > maxParms) {
			curParms = maxParms;
		}
		range = rangeList[curParms];
		atkSpd = atkSpdList[curParms];
		def = defList[curParms];

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// Only a level change is pushed to an existing mono, and AddSource there applies it only
		// if the level is strictly higher than the one in force.
		if (skillInfo.owner && curParmsTemp != curParms) {
			ArmorSoldierMono mono = skillInfo.owner.GetComponent<State> ().triggerCtrl.GetComponent<ArmorSoldierMono>();
			if(mono){
				mono.AddSource(gameObject,this);
			}
			
		}
	}
	
	void UploadSpeSkillPasDes() {

		AssignSpeSkillParms ();
		string[] pas=new string[3];
		// The key fields pick each value's slot in the three-entry array, so they must be distinct
		// values from 0 to 2.
		pas[rangeKey]=range.ToString();
		pas[atkSpdKey]=atkSpd.ToString();
		pas[defKey]=def.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

		skillInfo.skillPassiveDes+=Data.CommonDescribe(skillInfo,GetComponent<SkillAddition>(),pas,fileName,desIndex.ToString());
		
		
	}
	//文件读取
	public float Range {
		get{
			return range;
		}

	}
	//附加属性
	public float AtkSpd {
		get{
			float temAtkSpd=atkSpd;
			SkillAddition skillAddition=gameObject.GetComponent<SkillAddition>();
			if(skillAddition){
				SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
				// This needs SkillInfo.owner to be set whenever a SkillAddition is present,
				// because the bonus is read from the owner's State with addKey.
				temAtkSpd+=skillAddition.AddData(skillInfo.owner.GetComponent<State>(),addKey);
				
			}
			return temAtkSpd;
		}
		
	}
	public float Def {
		get{
			return def;
		}
		
	}



}
