/*
 * Holds one delayed order for the unit; each public call overwrites the order and delay, so the
 * last call wins. Update counts the delay down only while the unit is launched and alive. It then
 * enables the agent, runs the order through monoCtrl and removes itself.
 */
using UnityEngine;

public class OrderManager : MonoBehaviour { //Order Player 

	private string order = string.Empty; //当前动态
	private float delay;
	private float face; //朝向
	private Transform faceTarget;
	private State state;
	private Vector3 location;

	void Start () {
		state = GetComponent<State>();
	}

	void Update () {		
		if (state.IsLaunch && !state.IsDead) {
			delay -= Time.deltaTime;
			// With no order set, delay starts at 0, so the first live frame runs an empty order
			// that matches no case and just removes the component.
			if (delay < 0f) {
				OrderAction(order);
				Destroy(this);
			}
		}
	}

	public void MoveAttack (Vector3 point, float time) {
		order = "MoveAttack";
		delay = time;
		location = point;
	}

	public void MoveToLoc (Vector3 point, float time) {
		order = "MoveToLoc";
		delay = time;
		location = point;
	}

	public void TurnAngle (float angle, float time) {
		order = "TurnAngle";
		delay = time;
		face = angle;
	}

	/// <summary>
	/// 转身面或背
	/// </summary>
	public void TurnTarget (Transform target, float time, bool isFace) {
		Vector3 targetVec;
		if (isFace) {
			targetVec = target.position - transform.position;	//计算Unit面向
		} else {
			targetVec = transform.position - target.position;
		}
		targetVec.Normalize();
		targetVec = new Vector3 (targetVec.x, 0f, targetVec.z);
		// Gives a signed yaw from world forward: a target straight along +x gives 90, and one
		// along -x gives -90.
		face = Vector3.Angle(targetVec,Vector3.forward) * Mathf.Sign(Vector3.Dot(targetVec, Vector3.right));	//计算马甲朝向

		TurnAngle (face, time);
	}

	void OrderAction(string info) {
		
		switch (info) {
		case "MoveAttack":
			Unit.AgentEnabled (state, true);
			state.monoCtrl.MoveAttackToLoc (location);
			break;
		case "MoveToLoc":
			Unit.AgentEnabled (state, true);
			state.monoCtrl.MoveToLoc (location);
			break;
		case "TurnAngle":
			Unit.AgentEnabled (state, true);
			state.monoCtrl.TurnToAngle (face);
			break;
		}
	}
}
