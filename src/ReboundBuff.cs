/*
 * BuffInfo's remove-target event is registered under RemoveRebound and answered by
 * RemoveReboundTrigger. That handler makes the target's ReboundMono, if one is still present,
 * unregister and destroy itself.
 */
using UnityEngine;

public class ReboundBuff : MonoBehaviour
{
    void Start()
    {
        BuffInfo bi = GetComponent<BuffInfo>();
        bi.AddRemoveTargetEvent("RemoveRebound");
    }

    void RemoveReboundTrigger()
    {
        BuffInfo bi = GetComponent<BuffInfo>();
        State state = bi.target.GetComponent<State>();
        ReboundMono reboundMono = state.triggerCtrl.GetComponent<ReboundMono>();
        if (reboundMono)
        {
            reboundMono.RemoveRebound();
        }
    }
}
