/*
 * Attached to the attack buff. Start registers the "RemoveKnifeShadow" removal event, and
 * RemoveKnifeShadowTrigger asks the buffed target's KnifeShadowMono, when one exists, to remove
 * the remaining effect.
 */
using UnityEngine;

public class KnifeShadowBuff : MonoBehaviour
{
    private void Start()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemoveKnifeShadow");
    }

    private void RemoveKnifeShadowTrigger()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State state = buffInfo.target.GetComponent<State>();
        KnifeShadowMono knifeMono = state.triggerCtrl.GetComponent<KnifeShadowMono>();
        if (knifeMono)
        {
            knifeMono.RemoveEffect();
        }
    }
}
