/*
 * Blocks MP restore on the buff target while the buff lives. Start saves the target's IsMPRestore
 * flag and clears it. The removal event restores the saved value and destroys the unit's
 * UnitNoMPRestoreMono.
 */
using UnityEngine;

public class UnitNoMPRestoreBuff : MonoBehaviour {	
	private bool isMPRestore;
	
	void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();	
		
		BuffStartTargetTrigger(buffInfo);		
		buffInfo.AddRemoveTargetEvent("RemoveNoMPRestore");		
	}
	
	private void BuffStartTargetTrigger(BuffInfo buffInfo){
		State state = buffInfo.target.GetComponent<State>();
		isMPRestore = state.IsMPRestore;
		state.IsMPRestore = false;		
	}

	void RemoveNoMPRestoreTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();		
		State state = buffInfo.target.GetComponent<State>();
		state.IsMPRestore = isMPRestore;			
		UnitNoMPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoMPRestoreMono>();
		if(script){
			Destroy(script);
		}
	}
}
