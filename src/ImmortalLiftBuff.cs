/*
 * Attached to the timed attack-speed buff so that removing that buff starts the unit's
 * ImmortalLift cooldown.
 */
using UnityEngine;

public class ImmortalLiftBuff : MonoBehaviour
{
    
    void Start()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemoveImmortalLift");
    }

    void RemoveImmortalLiftTrigger()
    {
        // Reaches the mono through the buff target's trigger control, and starts its cooldown only
        // if the mono exists.
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State targetState = buffInfo.target.GetComponent<State>();
        ImmortalLiftMono mono = targetState.triggerCtrl.GetComponent<ImmortalLiftMono>();
        if (mono)
        {
            mono.RemoveEffect();
        }
    }
}
