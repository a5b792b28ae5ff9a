/*
 * Attached to the law wall's buff. Awake registers the "RemoveLawWall" removal event, and
 * RemoveLawWallTrigger removes the poison buff when the target has a UnitPoisonMono.
 */
using UnityEngine;

public class LawWallBuff : MonoBehaviour
{
    private void Awake()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemoveLawWall");
    }

    private void RemoveLawWallTrigger()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State state = buffInfo.target.GetComponent<State>();
        // The matching poison sits on the target's triggerCtrl (UnitBuff.PoisonUnit).
        UnitPoisonMono lawWall = state.triggerCtrl.GetComponent<UnitPoisonMono>();
        if (lawWall)
        {
            // Nothing happens when the target has no UnitPoisonMono.
            lawWall.RemovePoisonBuff();
        }
    }
}
