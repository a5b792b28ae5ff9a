/*
 * Attached by SilentGodMono to the attack-speed buff. On start it registers a removal event with
 * that buff, and when the buff leaves its target it asks that target's SilentGodMono, if one
 * exists, to undo the transformation.
 */
using UnityEngine;
using UnitSpace;

public class SilentGodBuff : MonoBehaviour
{
    //------buff初始设置------
    private void Start()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemoveSilentGod");
    }

    //移除buff触发器
    private void RemoveSilentGodTrigger()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State targetState = buffInfo.target.GetComponent<State>();
        SilentGodMono silentGodMono = targetState.triggerCtrl.GetComponent<SilentGodMono>();
        if (silentGodMono)
        {
            silentGodMono.RemoveEffect();
        }
    }
}
