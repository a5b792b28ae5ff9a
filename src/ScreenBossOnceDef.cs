/*
 * Forwards a defender's death to ScreenBossOnce: Start registers this component's name on the
 * TriggerCtrl death event, and its Trigger method calls DefenderDeath.
 */
using UnityEngine;

public class ScreenBossOnceDef : MonoBehaviour
{
    ScreenBossOnce mono;
    public ScreenBossOnce Mono
    {
        set { mono = value; }
    }

    //--------------------------------------
    void Start()
    {
        TriggerCtrl trigger = GetComponent<TriggerCtrl>();
        trigger.AddEventString(ref trigger.deathEvent, "ScreenBossOnceDef");
    }//***

    //--------------------------------------
    void ScreenBossOnceDefTrigger()
    {
        mono.DefenderDeath();
    }
}
