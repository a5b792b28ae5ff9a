/*
 * Registers the RemoveDespairArea event on its BuffInfo. Its handler, named with Trigger appended,
 * asks the target's DespairAreaMono to remove its effect.
 */
using UnityEngine;
using UnitSpace;

public class DespairAreaBuff : MonoBehaviour
{
	void Start() {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		buffInfo.AddRemoveTargetEvent("RemoveDespairArea");
	}
   
	void RemoveDespairAreaTrigger() {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		State state = buffInfo.target.GetComponent<State>();
		
		DespairAreaMono despairAreaMono = state.triggerCtrl.GetComponent<DespairAreaMono>();
		if (despairAreaMono) {
            despairAreaMono.RemoveEffect();		
		}
	}
}
