/*
 * Registers a RemoveCooperate event with its BuffInfo on Start. Its handler ends the
 * ForceCooperateMono found on the buffed unit's trigger controller.
 */
using UnityEngine;
using UnitSpace;

public class ForceCooperateBuff : MonoBehaviour
{
	void Start()
    {
        BuffInfo info = GetComponent<BuffInfo>();
        info.AddRemoveTargetEvent("RemoveCooperate");
	}
	
	void RemoveCooperateTrigger()
    {
        BuffInfo info = GetComponent<BuffInfo>();
        State targetState = info.target.GetComponent<State>();
        ForceCooperateMono mono = targetState.triggerCtrl.GetComponent<ForceCooperateMono>();
        if (mono)
            mono.RemoveEffect();
	}
}
