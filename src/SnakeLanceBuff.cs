/*
 * Attached by SnakeLanceMono to the attack buff. On start it registers a removal event, and when
 * the buff leaves its target it finds that target's SnakeLanceMono and calls RemoveEffect so the
 * pending stun is dropped.
 */
using UnityEngine;
using UnitSpace;

[RequireComponent(typeof(SpellTarget))]
public class SnakeLanceBuff : MonoBehaviour
{
    //------buff初始设置------
    private void Start()
    {
        BuffInfo info = GetComponent<BuffInfo>();
        info.AddRemoveTargetEvent("RemoveSnakeLance");
    }

    //移除buff触发器
    private void RemoveSnakeLanceTrigger()
    {
        BuffInfo info = GetComponent<BuffInfo>();
        State state = info.target.GetComponent<State>();
        SnakeLanceMono mono = state.triggerCtrl.GetComponent<SnakeLanceMono>();
        if (mono)
        {
            mono.RemoveEffect();
        }
    }
}
