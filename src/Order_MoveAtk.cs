/*
 * Checks about once a second. Whenever the unit has stopped, it re-issues a move-attack to
 * targetPos, and it removes itself once a stop lands within 0.5 units.
 */
using UnityEngine;

public class Order_MoveAtk : MonoBehaviour {
	
	public Vector3 targetPos;
	private float runTime;
	private State state;
	
	void Start () {
		state = GetComponent<State>();
		runTime = Time.time;
	}
	
	void FixedUpdate () {
		if (Time.time < runTime + 1f) //隔1秒触发一次
			return;
		runTime = Time.time;
		if (state.IsStop) { //停下
			
			if (Vector3.Distance(transform.position, targetPos) > 0.5f) {
				state.monoCtrl.MoveAttackToLoc(targetPos);
			} else {
				Destroy (this);
			}
		}
	}
}
