/*
 * Rides on the health buff made by CornerPowerMono. It registers the RemoveCornerPower event, and
 * its handler, named with Trigger appended, asks the target's CornerPowerMono to end the effect.
 */
using UnityEngine;
using UnitSpace;

public class CornerPowerBuff : MonoBehaviour
{
	void Start() {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemoveCornerPower");
	}
   
	void RemoveCornerPowerTrigger() {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		State state = buffInfo.target.GetComponent<State>();
		
		CornerPowerMono cornerPowerMono = state.triggerCtrl.GetComponent<CornerPowerMono>();
		if (cornerPowerMono) {
            cornerPowerMono.RemoveEffect();		
		}
	}
}
