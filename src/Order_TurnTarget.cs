/*
 * Works like the angle order, but OrderTurn derives the angle from the target's position at call
 * time, either facing it or turning away. A moving target is not tracked afterwards.
 */
using UnityEngine;

public class Order_TurnTarget : MonoBehaviour {
	
	private State state;
	private float runTime;
	private float delayTime;
	
	void Start () {
		state = GetComponent<State>();
	}
	
	void FixedUpdate () {
		
		if (state.IsDead)
			return;
		
		if (Time.time > runTime + delayTime) {			
			state.monoCtrl.TurnToAngle(state.turnAngle);
			Destroy (this);
		}
	}
	
	public void OrderTurn (Transform target, float delay, bool isFace) {
		// State is fetched here because OrderTurn can be called right after AddComponent, before
		// Start has run.
		state = GetComponent<State>();
		runTime = Time.time;
		delayTime = delay;
		
		Vector3 targetVec;
		if (isFace) {
			targetVec = target.position - transform.position;	//计算Unit面向
		} else {
			targetVec = transform.position - target.position;
		}
		targetVec.Normalize();
		targetVec = new Vector3 (targetVec.x, 0f, targetVec.z);
		state.turnAngle =  Vector3.Angle(targetVec,Vector3.forward) * Mathf.Sign(Vector3.Dot(targetVec, Vector3.right));	//计算马甲朝向
	}
}
