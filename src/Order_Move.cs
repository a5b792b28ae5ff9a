/*
 * Waits delay seconds after OrderMoveLoc, skipping while dead. It then sends the unit to the
 * stored point through monoCtrl and removes itself.
 */
using UnityEngine;

public class Order_Move : MonoBehaviour {

	private State state;
	private Vector3 target;
	
	void Start () {
		state = GetComponent<State>();
	}
	
	private float runTime;
	private float delayTime;
	
	void FixedUpdate () {		
		if (state.IsDead)
			return;
		
		if (Time.time > runTime + delayTime) {		
			state.monoCtrl.MoveToLoc(target);
			Destroy (this);
		}
	}
	
	public void OrderMoveLoc (Vector3 point, float delay) {	
		runTime = Time.time;
		delayTime = delay;
		target = point;
	}
}
