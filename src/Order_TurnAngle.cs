/*
 * OrderTurn writes the angle into state.turnAngle at once. After the delay, FixedUpdate turns to
 * whatever turnAngle holds then, unless the unit is dead.
 */
using UnityEngine;

public class Order_TurnAngle : MonoBehaviour {
	
	private State state;
	
	void Start () {
		state = GetComponent<State>();
	}
	
	private float runTime;
	private float delayTime;
	
	void FixedUpdate () {		
		if (state.IsDead)
			return;
		
		if (Time.time > runTime + delayTime) {
			state.monoCtrl.TurnToAngle(state.turnAngle);
			Destroy (this);
		}
	}
	
	public void OrderTurn (float angle, float delay) {
		state = GetComponent<State>();
		runTime = Time.time;
		delayTime = delay;
		state.turnAngle = angle;
	}
}
