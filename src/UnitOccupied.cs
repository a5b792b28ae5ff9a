using UnityEngine;

/// <summary>
/// Runs when the unit takes lethal damage: instead of dying it is healed to full and given to the
/// damager's player.
/// </summary>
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
		if(station){
			station.StationOccupied(client.playerId, target.playerId);
		}

		// Full HP and zero lastDamage keep the lethal hit from killing the unit after the change
		// of owner.
		target.HP = target.HPBase + target.HPMagic;
		target.lastDamage = 0;
		UnitBuff.OwnerChange(target, client.playerId);

		if(target.triggerCtrl.occupiedEvent.Length != 0){
			target.triggerCtrl.TriggerMethod(target.triggerCtrl.occupiedEvent);
		}
		
		// Records the new owner after OwnerChange so the saved map keeps the captured unit.
		SaveMapUnit.SaveUnitPlayer(target.prefabId, target.playerId);
	}
	#endregion
}
