/*
 * Sits on the immunity buff object. When the buff's removal event fires, it asks the unit's
 * UnitImmuneMono to unregister and destroy itself.
 */
using UnityEngine;

public class UnitImmuneBuff : MonoBehaviour {	
	void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		buffInfo.AddRemoveTargetEvent("RemoveImmune");		
	}

	void RemoveImmuneTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();		
		State state = buffInfo.target.GetComponent<State>();
		UnitImmuneMono script = state.triggerCtrl.GetComponent<UnitImmuneMono>();
		if(script){
			script.RemoveEffect();			
		}
	}
}
