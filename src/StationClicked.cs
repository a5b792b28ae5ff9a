/*
 * Handles a player selecting a station. A controlled unit that is close enough opens the station's
 * hold, and one farther away is sent walking there and checked each frame until it arrives. Start
 * adds this component's event name to the TriggerCtrl's selected event and turns Update off;
 * AddUnit and RemoveUnit turn it on and off according to whether any walker is pending. A walker
 * is dropped once it is destroyed or is no longer moving toward this exact position.
 */
using UnityEngine;

public class StationClicked : MonoBehaviour
{
    GameObject[] clickers;

    void Start()
    {
        clickers = new GameObject[0];
        TriggerCtrl main = GetComponent<TriggerCtrl>();
        main.AddEventString(ref main.selectedEvent, "StationClicked");
        enabled = false;
    }

    void Update()
    {
        if (clickers.Length == 0)
        {
            return;
        }
        //回收判断
        for (int i = 0; i < clickers.Length; i++)
        {
            if (!clickers[i])
            {
                RemoveUnit(clickers[i]);
                continue;
            }
            State state = clickers[i].GetComponent<State>();
            // A walker stays pending only while it is moving toward exactly this position; at
            // under 5 units, e.g. 3 units away, its path is reset, the hold opens and it stops.
            if (state.IsMove && state.targetLoc == transform.position)
            {
                if (Vector3.Distance(clickers[i].transform.position, transform.position) < 5f)
                {
                    Unit.ResetAgentPath(clickers[i]);
                    Data.meshManage.meshHold.MeshHoldOpen(transform.parent.gameObject);
                    state.monoCtrl.Stop();
                    RemoveUnit(clickers[i]);
                }
            }
            else
            {
                RemoveUnit(clickers[i]);
            }
        }
    }

    private void StationClickedTrigger()
    {
        // Stations that are enemies of the controlled unit ignore the selection.
        if (UnitBuff.RelationState(Data.ctrlTarget, transform.parent.gameObject) == UnitSpace.RelaType.enemy)
        {
            return;
        }
        // Already within 5 units, the hold opens at once, and the unit is also taken off the
        // pending list in case it was walking here.
        if (Vector3.Distance(Data.ctrlTarget.transform.position, transform.position) < 5f)
        {
            Data.meshManage.meshHold.MeshHoldOpen(transform.parent.gameObject);
            State state = Data.ctrlTarget.GetComponent<State>();
            state.monoCtrl.Stop();
            RemoveUnit(Data.ctrlTarget);
        }
        else if (System.Array.IndexOf(clickers, Data.ctrlTarget) == -1)
        {
            State state = Data.ctrlTarget.GetComponent<State>();
            state.monoCtrl.MoveToLoc(transform.position);
            AddUnit(Data.ctrlTarget);
        }
    }

    public void AddUnit(GameObject unit)
    {
        System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
        list = System.Linq.Enumerable.ToList(clickers);
        list.Add(unit);
        if (list.Count != 0)
        {
            enabled = true;
        }
        clickers = new GameObject[list.Count];
        list.CopyTo(clickers);
    }

    /// <summary>
    /// Also removes every destroyed entry, and turns Update off when no walker is left.
    /// </summary>
    public void RemoveUnit(GameObject unit)
    {
        System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
        foreach (GameObject temp in clickers)
        {
            if ((temp) && (temp != unit))
            {
                list.Add(temp);
            }
        }
        if (list.Count == 0)
        {
            enabled = false;
        }
        clickers = new GameObject[list.Count];
        list.CopyTo(clickers);
    }
}
