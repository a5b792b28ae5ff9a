/*
 * Waits delay seconds after OrderAttack, skipping while dead. FixedUpdate then has monoCtrl attack
 * the stored target and removes the component.
 */
using UnityEngine;

public class Order_AttackUnit : MonoBehaviour {

	private State state;
	private GameObject target;

	void Start () {
		state = GetComponent<State>();
	}

	private float runTime;
	private float delayTime;
	
	void FixedUpdate () {		
		if (state.IsDead)
			return;
		
		if (Time.time > runTime + delayTime) {
			state.monoCtrl.AttackUnit(target);
			Destroy (this);
		}
	}
	
	public void OrderAttack (GameObject unit, float delay) {		
		runTime = Time.time;
		delayTime = delay;
		target = unit;
	}
}
