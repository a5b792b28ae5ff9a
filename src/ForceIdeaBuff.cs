/*
 * Registers a RemoveForceIdea event with its BuffInfo on Start. Its handler ends the ForceIdeaMono
 * found on the buffed unit's trigger controller.
 */
using UnityEngine;
using UnitSpace;

public class ForceIdeaBuff : MonoBehaviour
{
	void Start()
    {
        BuffInfo info = GetComponent<BuffInfo>();
        info.AddRemoveTargetEvent("RemoveForceIdea");
	}
	
	void RemoveForceIdeaTrigger()
    {
        BuffInfo info = GetComponent<BuffInfo>();
        State targetState = info.target.GetComponent<State>();
        ForceIdeaMono mono = targetState.triggerCtrl.GetComponent<ForceIdeaMono>();
        if (mono)
            mono.RemoveEffect();
	}
}
