/*
 * Registers 'ScreenBossDefender' on a defender's death event, so ScreenBossDefenderTrigger can
 * report the death to the ScreenBossMono set through Mono.
 */
using UnityEngine;

public class ScreenBossDefender : MonoBehaviour
{
    private ScreenBossMono mono;
    public ScreenBossMono Mono
    {
        set { mono = value; }
    }

    void Start()
    {
        TriggerCtrl trigger = GetComponent<TriggerCtrl>();
        trigger.AddEventString(ref trigger.deathEvent, "ScreenBossDefender");
    }

    void ScreenBossDefenderTrigger()
    {
        mono.DefenderDeath();
    }
}
