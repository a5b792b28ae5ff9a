/*
 * Stops the buff target from using items. Start records whether IsNoItem was already set and sets
 * it if not. Removal clears the flag only when this buff set it, then destroys the unit's
 * UnitNoItemMono.
 */
using UnityEngine;

public class UnitNoItemBuff : MonoBehaviour {	
	private bool noItem;
	
	void Start(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();	
		
		BuffStartTargetTrigger(buffInfo);		
		buffInfo.AddRemoveTargetEvent("RemoveNoItemUnit");		
	}
	
	private void BuffStartTargetTrigger(BuffInfo buffInfo){	
		State state = buffInfo.target.GetComponent<State>();
		noItem = state.IsNoItem;
		
		if(!noItem){
			state.IsNoItem = true;
		}		
	}
	
	void RemoveNoItemUnitTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();		
		State state = buffInfo.target.GetComponent<State>();
		
		// A flag set earlier by something else is not cleared here.
		if(!noItem){
			state.IsNoItem = false;
		}		
		
		UnitNoItemMono script = state.triggerCtrl.GetComponent<UnitNoItemMono>();
		
		if(script){
			Destroy(script);
		}
	}
}
