/*
 * On death, this credits the killer's player id with the dying unit's devotion count; the unit's
 * State.killer must already be set.
 */
using UnityEngine;
using UnitSpace;

public class Death_RewardDevtoe : MonoBehaviour {

	void Start () {
		TriggerCtrl trigger = GetComponent<TriggerCtrl>(); 
		trigger.AddEventString(ref trigger.deathEvent, "RewardDevtoe");
	}

	void RewardDevtoeTrigger () {
		State unitState = transform.parent.GetComponent<State>();
		State playerState = unitState.killer.GetComponent<State>();
		Unit.playerTeam.PlayerDevoteData (playerState.playerId, Unit.UnitDevoteCount (unitState));		
	}
}
