/*
 * Sits on the defend buff object. When the buff's removal event fires, it tells the unit's
 * UnitDefendMono to destroy itself.
 */
using UnityEngine;

public class UnitDefendBuff : MonoBehaviour {
	void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		buffInfo.AddRemoveTargetEvent("RemoveUnitDefend");
	}

	void RemoveUnitDefendTrigger(){
		BuffInfo buffInfo = GetComponent<BuffInfo>();		
		State state = buffInfo.target.GetComponent<State>();
		UnitDefendMono script = state.triggerCtrl.GetComponent<UnitDefendMono>();
		if(script){
			script.RemoveDefendBuff();
		}
	}
}
