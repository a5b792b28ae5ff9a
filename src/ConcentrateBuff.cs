/*
 * Attached to the Concentrate attack buff. On Awake it registers a "RemoveConcentrate" removal
 * event with the BuffInfo. RemoveConcentrateTrigger clears the stacks on the target's
 * ConcentrateMono, if present.
 */
using UnityEngine;

public class ConcentrateBuff : MonoBehaviour {

    void Awake() {
        BuffInfo buffI = GetComponent<BuffInfo>();
        buffI.AddRemoveTargetEvent("RemoveConcentrate");
    }

    private void RemoveConcentrateTrigger() {
        BuffInfo buffI = GetComponent<BuffInfo>();
        State state = buffI.target.GetComponent<State>();
        ConcentrateMono mono = state.triggerCtrl.GetComponent<ConcentrateMono>();
        if (mono)
            mono.RemoveEffect();
    }
}
