/*
 * Defers Skill.SKILL_Done until two frames after Start, passing the Target set beforehand and this
 * object's SkillInfo, then removes itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

public class SkillDoneFrame : MonoBehaviour {
	GameObject target;
	public GameObject Target{
		set {
			target = value;
		}
	}
	void Start () {
		StartCoroutine(WaitSomeFrame(2));
	}
	IEnumerator WaitSomeFrame(int frame){
		for(int i=0;i< frame;i++){
			yield return null;
		}

		Skill.SKILL_Done (target,GetComponent<SkillInfo> ());
		Destroy (this);
	}
}
