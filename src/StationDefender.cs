/*
 * Added by StationState to a living defender's TriggerCtrl object and registered on its death
 * event, so that each defender's death makes its station count down through DefenderDeath.
 */
using UnityEngine;

public class StationDefender : MonoBehaviour
{
    public GameObject station;

    void Start()
    {
        TriggerCtrl main = GetComponent<TriggerCtrl>();
        main.AddEventString(ref main.deathEvent, "StationDefender");
    }

    private void StationDefenderTrigger()
    {
        StationState stationState = station.GetComponent<StationState>();
        stationState.DefenderDeath();
    }
}
