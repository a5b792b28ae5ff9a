/*
 * Registers the name RemovePerfectIdea as the buff's remove-target event. RemovePerfectIdeaTrigger
 * then removes the damaged-event handler from the target's PerfectIdeaMono, if that component
 * still exists.
 */
using UnityEngine;

public class PerfectIdeaBuff : MonoBehaviour //睿勇過人
{
    void Start()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemovePerfectIdea");
    }

    void RemovePerfectIdeaTrigger()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State targetState = buffInfo.target.GetComponent<State>();
        PerfectIdeaMono mono = targetState.triggerCtrl.GetComponent<PerfectIdeaMono>();
        if (mono)
        {
            mono.RemoveEffect();
        }
    }
}
