/*
 * Drives the character's NavMeshAgent toward a destination that is refreshed every frame from
 * State, and plays the walk animation when movement starts or speed changes. SupporType records
 * which behaviour asked for the move. It decides whether the destination follows the target's
 * position, and whether arrival calls Stop or only disables this component. OnEnable sets
 * currentLoc to infinity and updateSpd to -1, so the first Update sees both the location and the
 * speed as changed and applies them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

public class AI_Move : MonoBehaviour
{
	private State state;
	private Transform character;
	private Transform target;
	private Vector3 currentLoc;
	private Vector3 updateLoc;
	private float currentSpd;
	private float updateSpd;
	private string supportType;
	private bool isLongPath;
	private bool isReady;
	private bool isnostop;
	private bool isTarget;

	public bool IsTarget
	{
		set {
			isTarget = value;
		}
	}
	/// <summary>
	/// Only "AI_Move" and "AI_Return" clear isnostop; for any other name, arrival disables this
	/// component instead of calling Stop.
	/// </summary>
	public string SupporType
	{
		set {
			supportType = value;
			switch (supportType) {
			case "AI_Move":
				isnostop = false;
				break;
			case "AI_Return":
				isnostop = false;
				break;
				default:
				isnostop = true;
				break;
			}
		}
	}

	private void Awake ()
	{
		character = this.transform.parent;
		state = character.GetComponent<State> ();
		GetComponent<MonoCtrl> ().moveAI = this;
	}
	void OnEnable ()
	{
		state.IsMove = true;
		updateSpd = -1f;
		Unit.ResetAgentPath (state.agent);
		currentLoc = new Vector3 (Mathf.Infinity, 0f, 0f);
		currentSpd = state.movSpdData;
		updateLoc = state.targetLoc;
		state.agent.enabled = true;
		state.agent.speed = state.movSpdData;
		state.agent.angularSpeed = state.turnSpeed;
		if (state.IsHold)
			state.IsHold = false;
		Unit.LaunchSaveLocation (character.gameObject);
	}

	void OnDisable ()
	{
		updateSpd = -1f;
		isReady = false;
		isnostop = false;
		state.IsMove = false;
		Unit.ResetAgentPath (state.agent);
	}

	private void PlayWalkAction ()
	{
		// Walking starts only when the destination is more than 0.35 units away on the XZ plane.
		// Attack moves also skip it when the gap to the target, minus its radius and the damage
		// range, is under 0.35; for example, a distance of 3 with radius 0.5 and range 2.3 gives
		// 0.2, so no walk is played.
		if (DataCount.DistanceAxisXZ (character.position, currentLoc) > 0.35f) {
			switch (supportType) {
			case "AI_Attack":
				if (DataCount.DistanceAxisXZ (state.target.transform.position, character.position) - state.targetstate.radius - state.damRangeData < 0.35f)
					return;
				break;
			case "AI_MoveAttack":
				if (DataCount.DistanceAxisXZ (state.target.transform.position, character.position) - state.targetstate.radius - state.damRangeData < 0.35f)
					return;
				break;
			}
			UnitOrder.PlayAnimator (state, "walk", state.movSpdData * 1.8f);
		}
	}

	void Update ()
	{
		if (!state.IsLaunch)
			return;

		if (!state.IsMove) {
			enabled = false;
			return;
		}

		if (state.IsNoMove) {
			state.monoCtrl.Stop ();
			return;
		}

		if (currentLoc != updateLoc) {
			state.agent.angularSpeed = state.turnSpeed;
			state.agent.SetDestination (updateLoc);
			currentLoc = updateLoc;
			// isReady lets this block run once per enable. When the destination is off-screen and
			// the path is still pending, the character stands and isLongPath is set, so the check
			// below starts the walk once the path is ready.
			if (!isReady) {
				isReady = true;
				if (Data.IsOnScreen (currentLoc)) {
					PlayWalkAction ();
					isLongPath = false;
				} else if (state.agent.pathPending) {
					UnitOrder.PlayAnimator (state, "stand", 1.0f);
					isLongPath = true;
				} else {
					PlayWalkAction ();
					isLongPath = false;
				}
			}
		}

		if (currentSpd != updateSpd) {
			PlayWalkAction ();
			currentSpd = state.movSpdData;
			updateSpd = currentSpd;
			state.agent.speed = state.movSpdData;
		}

		if (isLongPath && !state.agent.pathPending) {
			PlayWalkAction ();
			isLongPath = false;
		}
			
		// Attack, move-attack and spell moves chase the live target position when IsTarget was
		// set; every other move uses state.targetLoc.
		switch (supportType) {
		case "AI_Attack":
			if (isTarget) {
				updateLoc = state.target.transform.position;
			} else {
				updateLoc = state.targetLoc;
			}
			break;
		case "AI_MoveAttack":
			if (isTarget) {
				updateLoc = state.target.transform.position;
			} else {
				updateLoc = state.targetLoc;
			}
			break;
		case "AI_Spell":
			if (isTarget) {
				updateLoc = state.target.transform.position;
			} else {
				updateLoc = state.targetLoc;
			}
			break;
		default:
			updateLoc = state.targetLoc;
			break;
		}

		if (updateSpd != state.movSpdData)
			updateSpd = state.movSpdData;

		if (!state.agent.enabled)
			state.agent.enabled = true;

		// Arrival means no pending path and zero remaining distance; isnostop then chooses between
		// ending the whole order and only switching movement off.
		if (!state.agent.pathPending && state.agent.remainingDistance == 0) {
			if (!isnostop) {
				state.monoCtrl.Stop ();
			} else {
				enabled = false;
			}
		}
	}
}
