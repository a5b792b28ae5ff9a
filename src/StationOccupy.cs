/*
 * Registered on an occupying unit's death event; when the event fires, every station in
 * Data.holdManage whose occupyer is this object's parent gives up its occupation.
 */
using UnityEngine;

public class StationOccupy : MonoBehaviour
{
    GameObject target;

    void Start()
    {
        target = transform.parent.gameObject;

        TriggerCtrl main = GetComponent<TriggerCtrl>();
        main.AddEventString(ref main.deathEvent, "StationOccupy");
    }

    private void StationOccupyTrigger()
    {
        StationState stationState;
        foreach (GameObject station in Data.holdManage.Stations)
        {
            stationState = station.GetComponent<StationState>();
            if (stationState.isOccupyed && stationState.occupyer == target)
            {
                stationState.UnitGiveUp();
            }
        }
    }
}
