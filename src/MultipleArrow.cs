/*
 * Passive skill whose parms select a count from countList and register it with a MultipleArrowMono
 * on the owner's trigger object. Count exposes the chosen value. AssignSpeSkillParms pushes a
 * changed value to an existing mono. AssignSpeSkill registers the skill, its icon and its
 * soul-type name. UploadSpeSkillPasDes appends the count to the passive description.
 */
using UnityEngine;

public class MultipleArrow : MonoBehaviour {

	public	string fileName = "UnitPassive";
	public	int desIndex = 7;
	
	public	int addKey;
	
	public	int curParms;
	private	int maxParms = 4;
	
	public	int countKey;
	/// <summary>
	/// Example: parms 0 gives 1 and parms 4 gives 5; larger parms clamp to the last entry.
	/// </summary>
	public	int[] countList = new int[]{1, 2, 3, 4, 5};
	private	int count;

	public bool isSubjoin;
	public int subjoinParms;
	
	private void AddSpecialPassivity(GameObject unit){
		AssignSpeSkillParms();
		
		//Info process
		State state = unit.GetComponent<State>();
		MultipleArrowMono arrowMono = state.triggerCtrl.GetComponent<MultipleArrowMono>();
		
		// The mono is created on the trigger object the first time any MultipleArrow is granted,
		// and later grants reuse it.
		if(!arrowMono){
			arrowMono = state.triggerCtrl.gameObject.AddComponent<MultipleArrowMono>();//传出地点
		}
		arrowMono.AddSource(gameObject, this);
		
	}
	
	private void RemoveSpecialPassivity(GameObject unit){
		State state = unit.GetComponent<State>();
		MultipleArrowMono arrowMono = state.triggerCtrl.GetComponent<MultipleArrowMono>();
		if(arrowMono){
			arrowMono.RemoveSource(gameObject);
		}
	}
	
	/// <summary>
	/// Both curParms and subjoinParms are set, so a following AssignSpeSkillParms sees no change.
	/// Example: SubjoinParms(2) leaves parmsPre at 2 and triggers no AddSource.
	/// </summary>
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
		// The cap follows the length of countList, giving 4.
		maxParms = countList.Length - 1;
		int parmsPre = curParms;
		if(isSubjoin){
			curParms = subjoinParms;
		}else{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		if(curParms > maxParms){
			curParms = maxParms;
		}

		count = countList[curParms];
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		// Re-registers only when an owner exists and the resolved parms differ from the previous
		// value.
		if(info.owner && parmsPre != curParms){
			MultipleArrowMono arrowMono = info.owner.GetComponent<State>().triggerCtrl.GetComponent<MultipleArrowMono>();
			if(arrowMono){
				arrowMono.AddSource(gameObject, this);
			}
		}
	}
	
	private void UploadSpeSkillPasDes(){	
		AssignSpeSkillParms();
		string[] DesParm = new string[1];
		// There is one slot, so countKey must be 0.
		DesParm[countKey] = count.ToString();
		SkillInfo info = transform.parent.GetComponent<SkillInfo>();
		
		string keyPre = string.Empty;
		if(GetComponent<SkillOracle>()){
			keyPre = "◆ ";
		}
		info.skillPassiveDes = info.skillPassiveDes + keyPre + Data.CommonDescribe(info, GetComponent<SkillAddition>(),
                DesParm, fileName, desIndex.ToString());

	}
	
	public	int Count{
		get{
			return count;
		}
	}
	
}
