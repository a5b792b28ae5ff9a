/*
 * A trigger sphere that keeps FitUnits as the qualifying units currently inside its radius. It
 * adds a unit on entry and clears its slot on exit, sending no messages. Callers read FitUnits
 * when they need it, after BaseData has set the caster, filters and radius.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class ColliderSphereFit : MonoBehaviour 
{
	private GameObject speller;
	private bool[] unitType;
	private bool[] relaType;

	private GameObject[] fitUnits = new GameObject[0];
	public GameObject[] FitUnits
	{
		get {
			return fitUnits;
		}
	}
	
	public void ResetUnits () 
	{
		fitUnits = new GameObject[0];
	}
	
	public void BaseData (GameObject unit, float range, SpellTarget spellTarget)
	{
		BaseData (unit, range, spellTarget.unitType, spellTarget.relaType);
	}
	
	public void BaseData (GameObject unit, float range, bool[] uType, bool[] rType)
	{
		speller = unit;
		unitType = uType;
		relaType = rType;
		
		// An unparented sphere is placed under Data.levelBase; one that already has a parent keeps
		// it.
		if (!transform.parent) {
			transform.parent = Data.levelBase;
		}
		
		SphereCollider col = GetComponent<SphereCollider>();
		col.radius = Data.YardToRange (range);
		col.isTrigger = true;
		col.enabled = true;
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (!UnitBase.IsUnit (other.gameObject))
			return;
		
		if (UnitBuff.AllowTarget (speller, other.gameObject, unitType, relaType)) {
			AddUnit(other.gameObject);
		}

	}
	
	void OnTriggerExit (Collider other)
	{
		if (!UnitBase.IsUnit (other.gameObject))
			return;
		
		int unitIndex = 0;
		foreach (GameObject unit in fitUnits) {
			if (unit && unit == other.gameObject) {
				// Cleared in place, so the array keeps its length and may hold nulls.
				fitUnits[unitIndex] = null;
				break;
			}
			unitIndex++;
		}
	}
	
	public void AddUnit (GameObject unit)
	{
		// Fills the first null slot, otherwise copies into a new array with five spare slots.
		int unitIndex = 0;
		int allow = -1;
		foreach (GameObject f_unit in fitUnits) {
			if (!f_unit && allow == -1) {
				allow = unitIndex;
				break;
			}
			unitIndex++;
		}
		
		if (allow == -1) {
			List<GameObject> ftUnits = new List<GameObject> ();
			ftUnits = fitUnits.ToList ();
			ftUnits.Add (unit);
			fitUnits = new GameObject[ftUnits.Count + 5];
			ftUnits.CopyTo (fitUnits);
		} else {
			fitUnits[allow] = unit;
		}
	}
}
