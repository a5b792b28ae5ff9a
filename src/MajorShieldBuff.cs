/*
 * Marks a shielded unit with a buff whose remove-target event tears down the MajorShieldMono on
 * that unit's trigger controller.
 */
using UnityEngine;

public class MajorShieldBuff : MonoBehaviour
{
    void Start()
    {
        BuffInfo buff = GetComponent<BuffInfo>();
        //******* deal target
        buff.AddRemoveTargetEvent("RemoveMajorShield");
    }

    private void RemoveMajorShieldTrigger()
    {
        BuffInfo buff = GetComponent<BuffInfo>();
        State state = buff.target.GetComponent<State>();
        MajorShieldMono mono = state.triggerCtrl.GetComponent<MajorShieldMono>();
        if(mono)
        {
            mono.RemoveShieldBuff();
        }
    }
}
