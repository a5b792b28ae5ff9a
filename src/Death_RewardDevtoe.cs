using UnityEngine;
using UnitSpace;

public class Death_RewardDevtoe : MonoBehaviour {

	void Start () {
		TriggerCtrl trigger = GetComponent<TriggerCtrl>(); 
		trigger.AddEventString(ref trigger.deathEvent, "RewardDevtoe");
	}

	/// <summary>
	/// Credits the killer's player with this unit's contribution; a unit with no killer (or one
	/// already gone) gives none, as it gives no XP (Action_Death.DeathReward).
	/// </summary>
	void RewardDevtoeTrigger () {
		State unitState = transform.parent.GetComponent<State>();
		if(!unitState.killer)
			return;
		State playerState = unitState.killer.GetComponent<State>();
		Unit.playerTeam.PlayerDevoteData (playerState.playerId, Unit.UnitDevoteCount (unitState));		
	}
}
