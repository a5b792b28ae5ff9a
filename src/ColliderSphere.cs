/*
 * A trigger sphere that reports each qualifying unit entering its radius by sending enterEvent
 * plus "Trigger" to this GameObject. BaseData must run first to set the caster, filters, radius
 * via Data.YardToRange and the event name. Unless repeats are allowed, each unit is reported only
 * once.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class ColliderSphere : MonoBehaviour
{
	private bool isRepeart;
	private bool[] unitType;
	private bool[] relaType;
	
	private GameObject speller;
	
	private GameObject lastUnit;
	private GameObject[] collidedUnits = new GameObject[0];
	
	private string enterEvent = string.Empty;

	public bool IsRepeart
	{
		set {
			isRepeart = value;
		}
	}
	
	public GameObject LastUnit
	{
		get {
			return lastUnit;
		}
	}
	
	public void BaseData (GameObject unit, float range, SpellTarget spellTarget, string eventName)
	{
		speller = unit;
		enterEvent = eventName;
		unitType = spellTarget.unitType;
		relaType = spellTarget.relaType;
		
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
			lastUnit = other.gameObject;
			
			if (!isRepeart) {
				if (System.Array.IndexOf (collidedUnits, lastUnit) != -1)
					return;
					
				AddUnit (lastUnit);
			}
			
			if (enterEvent.Length > 0) {
				// Sent only when an event name is set, and without DontRequireReceiver, so Unity
				// reports an error if no component has the method.
				gameObject.SendMessage (enterEvent + "Trigger");
			}
		}

	}
	
	public void AddUnit (GameObject unit)
	{
		// Fills the first null slot, otherwise copies into a new array with five spare slots.
		int unitIndex = 0;
		int allow = -1;
		foreach (GameObject c_unit in collidedUnits) {
			if (!c_unit && allow == -1) {
				allow = unitIndex;
				break;
			}
			unitIndex++;
		}
		if (allow == -1) {
			List<GameObject> clUnits = new List<GameObject> ();
			clUnits = collidedUnits.ToList ();
			clUnits.Add (unit);
			collidedUnits = new GameObject[clUnits.Count + 5];
			clUnits.CopyTo (collidedUnits);
		} else {
			collidedUnits[allow] = unit;
		}
	}
}
