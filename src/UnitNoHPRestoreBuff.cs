/*
 * Blocks HP restore on the buff target while the buff lives. Start saves the target's IsHPRestore
 * flag and clears it. The removal event restores the saved value and destroys the unit's
 * UnitNoHPRestoreMono.
 */
using UnityEngine;

public class UnitNoHPRestoreBuff : MonoBehaviour {	
	private bool isHPRestore;
	
	void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();		
		
		BuffStartTargetTrigger(buffInfo);		
		buffInfo.AddRemoveTargetEvent("RemoveNoHPRestoreUnit");		
	}
	
	private void BuffStartTargetTrigger(BuffInfo buffInfo){
		State state = buffInfo.target.GetComponent<State>();
		isHPRestore = state.IsHPRestore;
		state.IsHPRestore = false;		
	}

	void RemoveNoHPRestoreUnitTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();		
		State state = buffInfo.target.GetComponent<State>();
		state.IsHPRestore = isHPRestore;			
		UnitNoHPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoHPRestoreMono>();
		if(script){
			Destroy(script);
		}
	}
}
