/*
 * Passive skill that turns its skill's parms into a level from levelList. It registers itself with
 * a FightSupplyMono on the owner's trigger object, which sums the levels of all registered
 * supplies. SubjoinParms fixes parms independently of SkillInfo. AssignSpeSkillParms resolves and
 * clamps parms and pushes any change to the mono. UploadSpeSkillPasDes appends the level to the
 * skill's passive description.
 */
using UnityEngine;

public class FightSupply : MonoBehaviour {

	public	string fileName = "UnitPassive";
	public	int desIndex = 10;

	
	public	int addKey;
	public	int curParms;
	/// <summary>
	/// Fixed at 4, which is the last index of levelList; unlike the sibling passives, it is not
	/// recomputed from the list length.
	/// </summary>
	private	int maxParms = 4;
		
	public	int[] levelList = new int[]{1, 2, 3, 4, 5};
	
	public	int levelKey;
	
	private int level;
	
	public bool isSubjoin;
	public int subjoinParms;

	private void AddSpecialPassivity(GameObject unit){
		AssignSpeSkillParms();
		State state = unit.GetComponent<State>();
		FightSupplyMono supplyMono = state.triggerCtrl.GetComponent<FightSupplyMono>();
		if(!supplyMono){
			supplyMono = state.triggerCtrl.gameObject.AddComponent<FightSupplyMono>();//传出地点
		}
		// Adding a source that is already registered just refreshes the summed level.
		supplyMono.AddSource(gameObject, this);
	}
	
	private void RemoveSpecialPassivity(GameObject unit){
		State state = unit.GetComponent<State>();
		FightSupplyMono supplyMono = state.triggerCtrl.GetComponent<FightSupplyMono>();
		if(supplyMono){
			supplyMono.RemoveSource(gameObject);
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
		// The previous value is kept so the mono is re-notified only when the resolved parms
		// actually change.
		int parmsPre = curParms;
		if(isSubjoin){
			curParms = subjoinParms;
		}else{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// Example: parms 6 clamps to 4, giving levelList[4] = 5, while parms 1 gives level 2.
		if(curParms > maxParms){
			curParms = maxParms;
		}

		level = levelList[curParms];
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		if(info.owner && parmsPre != curParms){
			FightSupplyMono supplyMono = info.owner.GetComponent<State>().triggerCtrl.GetComponent<FightSupplyMono>();
			if(supplyMono){
				supplyMono.AddSource(gameObject, this);
			}
		}
	}
	
	private void UploadSpeSkillPasDes(){	
		AssignSpeSkillParms();
		string[] DesParm = new string[1];
		// DesParm has a single slot, so levelKey must be 0.
		DesParm[levelKey] = level.ToString();

		SkillInfo info = transform.parent.GetComponent<SkillInfo>();

		string keyPre = string.Empty;
		if(GetComponent<SkillOracle>()){
			// Skills that also carry a SkillOracle get this marker in front of their description
			// text.
			keyPre = "◆ ";
		}
		info.skillPassiveDes = info.skillPassiveDes + keyPre + Data.CommonDescribe(info, GetComponent<SkillAddition>(),
                DesParm, fileName, desIndex.ToString());
	}

	public int Level{
		get{
			return level;
		}
	}
}
