/*
 * Links a spawned unit back to its ScreenBlackHole. It registers 'BlackHoleDorp' on the unit's
 * createSkill event, and BlackHoleDorpTrigger hands any item or weapon drop to DorpManage.
 * blackHole is set right after AddComponent, before Start runs.
 */
using UnityEngine;

public class ScreenBlackHoleMono : MonoBehaviour
{
    private ScreenBlackHole blackHole;
    public ScreenBlackHole BlackHole
    {
        set { blackHole = value; }
    }

    void Start()
    {
        TriggerCtrl trigger = GetComponent<TriggerCtrl>();
        trigger.AddEventString(ref trigger.createSkill, "BlackHoleDorp");//第一次启动技能回调
    }

    void BlackHoleDorpTrigger()
    {
        TriggerCtrl trigger = GetComponent<TriggerCtrl>();
        if (trigger.itemManaged)
            blackHole.DorpManage(trigger.itemManaged);
        if (trigger.weaponManaged)
            blackHole.DorpManage(trigger.weaponManaged);
    }
}
