/*
 * Blocks AP restore on the buff target while the buff lives. Start saves the target's IsAPRestore
 * flag and clears it. The removal event restores the saved value and destroys the unit's
 * UnitNoAPRestoreMono.
 */
using UnityEngine;

public class UnitNoAPRestoreBuff : MonoBehaviour {	
	private bool isAPRestore;
	
	void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();	
		
		BuffStartTargetTrigger(buffInfo);		
		buffInfo.AddRemoveTargetEvent("RemoveNoAPRestoreUnit");		
	}
	
	private void BuffStartTargetTrigger(BuffInfo buffInfo){
		State state = buffInfo.target.GetComponent<State>();
		isAPRestore = state.IsAPRestore;
		state.IsAPRestore = false;		
	}

	void RemoveNoAPRestoreUnitTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();		
		State state = buffInfo.target.GetComponent<State>();
		state.IsAPRestore = isAPRestore;			
		UnitNoAPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoAPRestoreMono>();
		if(script){
			Destroy(script);
		}
	}
}
