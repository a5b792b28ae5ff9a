/*
 * On death, if the Action_DorpPart given through Mono reports ReadyToDorp, this spawns a part item
 * from Resources and fills its SkillInfo with that part's id, bone type and adds.
 */
using UnityEngine;
using System;

public class Death_DorpPart : MonoBehaviour { //死亡时掉落Item

	private Action_DorpPart mono;
	public Action_DorpPart Mono {
		set {
			mono = value; //mono
		}
	}

	void Start () {
		TriggerCtrl trigger = GetComponent<TriggerCtrl>(); 
		trigger.AddEventString(ref trigger.deathEvent, "DorpPart");
	}

	void DorpPartTrigger () { //生成部位		

		if (!mono.ReadyToDorp()) return;

		GameObject part = (GameObject)Instantiate(Resources.Load("part/partItem"), transform.position, Quaternion.identity); //生成物体
		SkillInfo skillInfo = part.GetComponent<SkillInfo>();
		
		String partName = Data.modelManage.humanModel[mono.PartId];
		int index = partName.IndexOf("_");
		// Keeps the text after the first underscore, so "a_b" becomes "b". With no underscore,
		// IndexOf gives -1 and the whole name is kept.
		partName = partName.Substring (index + 1, partName.Length - index - 1);
		part.name = partName;

		skillInfo.partId = mono.PartId;
		skillInfo.partType = (UnitSpace.PartType)mono.BoneId;
		skillInfo.isAdds = true;
		skillInfo.adds = mono.Adds;
	}
}
