/*
 * Sets State.IsNoSpell on the parent unit and clears it, removing this component, once lastTime
 * counts below zero; NoUseSkillTime must run before the first Update because lastTime starts at 0.
 */
using UnityEngine;

public class UnitNoUseSkill : MonoBehaviour {
	private float lastTime = 0;

	private void Update () {
		lastTime -= Time.deltaTime;
		if(lastTime < 0){
			State client = transform.parent.GetComponent<State>();
			client.IsNoSpell = false;
			Destroy(this);
		}
	}

	public void NoUseSkillTime(float lastData){
		State client = transform.parent.GetComponent<State>();
		
		lastTime = lastData;
		client.IsNoSpell = true;
	}
}
