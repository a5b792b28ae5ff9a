/*
 * Keeps an array of the units inside an indicator's trigger: colliders that UnitBase.IsUnit
 * accepts are appended on enter and removed on exit, while UIMeshSpell fills in state and
 * skillInfo.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIMeshSpellFit : MonoBehaviour {
    public State state;
    public SkillInfo skillInfo;
    public GameObject[] rangeUnits;
    public int searchKey;

    void OnTriggerEnter(Collider other) {
        if (!UnitBase.IsUnit(other.gameObject)) {
            return;
        }
        AddUnit(other.gameObject);
    }

    void OnTriggerExit(Collider other) {
        if (!UnitBase.IsUnit(other.gameObject)) {
            return;
        }
        RemoveUnit(other.gameObject);
    }

    void OnDestroy() {
        
    }

    public void AddUnit(GameObject unit) {
        // Rebuilds the array one element longer; a unit already present is added again.
        List<GameObject> temp = new List<GameObject>();
        temp = rangeUnits.ToList();
        temp.Add(unit);
        rangeUnits = new GameObject[temp.Count];
        temp.CopyTo(rangeUnits);
    }
    public void RemoveUnit(GameObject unit) {
        List<GameObject> temp = new List<GameObject>();
        // Keeps only live entries that differ from the unit, so one exit removes every duplicate
        // and any destroyed units.
        foreach (GameObject item in rangeUnits) {
            if (item && item != unit) {
                temp.Add(item);
            }
        }
        rangeUnits = new GameObject[temp.Count];
        temp.CopyTo(rangeUnits);
    }
}
