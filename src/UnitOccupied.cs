/*
 * On the death-damage event, hands the unit to the player whose unit dealt the damage. It changes
 * ownership, updates a StationState if present, refills HP to HPBase plus HPMagic, clears
 * lastDamage, fires any occupied events and saves the new player id.
 */
using UnityEngine;

public class UnitOccupied : MonoBehaviour {
	void Start(){
		TriggerCtrl threader = GetComponent<TriggerCtrl>();
		threader.AddEventString(ref threader.deathDamEvent, "UnitOccupied");
	}
	#region - Combat Trigger -
	private void UnitOccupiedTrigger(){
		State target = transform.parent.GetComponent<State>();
		State client = target.damager.GetComponent<State>();

		StationState station = target.GetComponent<StationState>();
		int oldPlayer = target.playerId;
		// The owner changes before the station's doors are told, so they open to the new side.
		UnitBuff.OwnerChange(target, client.playerId);
		if(station){
			station.StationOccupied(client.playerId, oldPlayer);
		}

		target.HP = target.HPBase + target.HPMagic;
		target.lastDamage = 0;

		if(target.triggerCtrl.occupiedEvent.Length != 0){
			target.triggerCtrl.TriggerMethod(target.triggerCtrl.occupiedEvent);
		}
		
		SaveMapUnit.SaveUnitPlayer(target.prefabId, target.playerId);
	}
	#endregion
}
