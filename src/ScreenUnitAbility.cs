/*
 * Keeps one disabled Action_AISkill template per child, gathered by DataList. AssignUnitAbility
 * copies the template at index onto a target, enables it and adds Action_AISkillFrame, so DataList
 * must run first.
 */
using UnityEngine;

public class ScreenUnitAbility : MonoBehaviour {
	public Action_AISkill[] mono;
	
	private void Awake () {
		Data.unitAbility = this;
	}
	
	public void DataList () {
		mono = new Action_AISkill[transform.childCount];
		for (int i=0; i<mono.Length; i++) {
			mono[i] = transform.GetChild(i).GetComponent<Action_AISkill>();
			mono[i].enabled = false;
		}
	}
	
	public void AssignUnitAbility (GameObject target,int index) {
		Data.CopyComponent<Action_AISkill>(target,mono[index]).enabled = true;
		target.AddComponent<Action_AISkillFrame>();
	}
}
