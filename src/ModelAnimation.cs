/*
 * Drives a model's Animator with 0.15 s cross-fades: birth on Start, stand after BirthOver and
 * death on DeathPlay. DeathOver deactivates the object.
 */
using UnityEngine;
using UnitSpace;

public class ModelAnimation : MonoBehaviour 
{
	Animator animator;
	void Start(){
		animator=GetComponent<Animator>();
		animator.CrossFade("birth",0.15f);
	}
	public void DeathPlay(){
		animator.CrossFade("death",0.15f);
		Skill.EffectOnPoint(transform.position,"toonBoom");
	}
	void BirthOver(){
		animator.CrossFade("stand",0.15f);
	}
	void DeathOver(){
		gameObject.SetActive(false);
	}
}
