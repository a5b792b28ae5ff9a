/*
 * Registers "RemoveImmuneShield" with its BuffInfo. RemoveImmuneShieldTrigger then ends the
 * ImmuneShieldMono on the buff target's trigger controller, if one is still there.
 */
using UnityEngine;

public class ImmuneShieldBuff : MonoBehaviour {
    void Start()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemoveImmuneShield");
    }

	void RemoveImmuneShieldTrigger()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State state = buffInfo.target.GetComponent<State>();
        ImmuneShieldMono mono = state.triggerCtrl.GetComponent<ImmuneShieldMono>();
        if (mono)
            mono.RemoveEffect();
    }
}
