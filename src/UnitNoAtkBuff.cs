/*
 * Stops the buff target from attacking. Start records whether IsNoAtk was already set. If it was
 * not, Start clears the target's current target and sets IsNoAtk. Removal clears the flag only
 * when this buff set it, then destroys UnitNoAtkMono.
 */
using UnityEngine;

public class UnitNoAtkBuff : MonoBehaviour {	
	private bool noAtk;
	
	void Start(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();	
		
		BuffStartTargetTrigger(buffInfo);		
		buffInfo.AddRemoveTargetEvent("RemoveNoAtkUnit");		
	}
	
	private void BuffStartTargetTrigger(BuffInfo buffInfo){
		State state = buffInfo.target.GetComponent<State>();
		noAtk = state.IsNoAtk;
		
		if(!noAtk){
			state.target = null;			
    		state.IsNoAtk = true;
		}
	}

	void RemoveNoAtkUnitTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();		
		State state = buffInfo.target.GetComponent<State>();
		
		// A flag set by something else before this buff is left in place.
		if(!noAtk){
			state.IsNoAtk = false;
		}		
		
		UnitNoAtkMono script = state.triggerCtrl.GetComponent<UnitNoAtkMono>();
		if(script){
			Destroy(script);
		}
	}
}
