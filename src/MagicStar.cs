/*
 * Passive aura skill whose parms select a range and a damage value from two tables. It registers
 * with a MagicStarMono on the owner's trigger object, which deals the damage periodically around
 * the owner. AssignSpeSkillParms resolves and clamps parms and re-pushes changed values. Damage
 * adds any SkillAddition bonus when it is read.
 */
using UnityEngine;

public class MagicStar : MonoBehaviour {

	public	string fileName = "UnitPassive";
	public	int desIndex = 11;
	
	public	int addKey = 1;
	
	public	int curParms;
	private	int maxParms = 4;
	
	public	int rangeKey;
	/// <summary>
	/// Range is the same at every parms level; only damage grows.
	/// </summary>
	public	int[] rangeList = new int[]{250, 250, 250, 250, 250};
	private	int range;
	
	public	int damageKey = 1;
	public	float[] damageList = new float[]{50, 80, 110, 140, 170};
	private	float damage;

	public bool isSubjoin;
	public int subjoinParms;
	private void AddSpecialPassivity(GameObject unit){
		AssignSpeSkillParms();
		
		//Info process
		State state = unit.GetComponent<State>();
		MagicStarMono mono = state.triggerCtrl.GetComponent<MagicStarMono>();

		if(!mono){
			mono = state.triggerCtrl.gameObject.AddComponent<MagicStarMono>();//传出地点
		}
		mono.AddSource(gameObject, this);
		
	}
	
	private void RemoveSpecialPassivity(GameObject unit){
		State state = unit.GetComponent<State>();
		MagicStarMono mono = state.triggerCtrl.GetComponent<MagicStarMono>();
		if(mono){
			mono.RemoveSource(gameObject);
		}
	}
	
	private void SubjoinParms(int level){//level is 1--4
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	
	private void AssignSpeSkill(){
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		info.AddPassivitySpeSkill(gameObject);	
		if(!info.sprite && Resources.Load("skillIcon/" + GetType().Name)){
			info.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
		}
		if(info.skillType == UnitSpace.SkillType.soul){
			info.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}
	
	private void AssignSpeSkillParms(){
		// The cap follows rangeList, giving 4, and damageList needs as many entries. Example:
		// parms 3 gives range 250 and damage 140.
		maxParms = rangeList.Length - 1;
		int parmsPre = curParms;
		if(isSubjoin){
			curParms = subjoinParms;
		}else{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		if(curParms > maxParms){
			curParms = maxParms;
		}

		range = rangeList[curParms];
		damage = damageList[curParms];
		if(parmsPre != curParms){
			SkillInfo info = transform.parent.GetComponent<SkillInfo>();
			// Without an owner there is no mono to look up, so the change is not pushed from here.
			MagicStarMono starMono = info.owner ? info.owner.GetComponent<State>().triggerCtrl.GetComponent<MagicStarMono>() : null;
			if(starMono){
				starMono.AddSource(gameObject, this);
			}
		}
	}
	
	private void UploadSpeSkillPasDes(){	
		AssignSpeSkillParms();
		// There are two slots, for rangeKey 0 and damageKey 1.
		string[] DesParm = new string[2];
		DesParm[rangeKey] = range.ToString();
		DesParm[damageKey] = damage.ToString();
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		
		string keyPre = string.Empty;
		if(GetComponent<SkillOracle>()){
			keyPre = "◆ ";
		}
		info.skillPassiveDes = info.skillPassiveDes + keyPre + Data.CommonDescribe(info, GetComponent<SkillAddition>(),
                DesParm, fileName, desIndex.ToString());

	}
	
	public	int Range{
		get{
			return range;
		}
	}
	
	public float Damage{
		get{
			float _damage = damage;
			
			SkillAddition info = GetComponent<SkillAddition>();
			if(info){
				SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
				// Needs an owner with a State whenever a SkillAddition is attached.
				_damage += info.AddData(skillInfo.owner.GetComponent<State>(), addKey);
			}
			
			return _damage;
		}
	

	}
		
}
