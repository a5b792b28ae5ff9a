/*
 * Damages the units caught by a ColliderSphereFrame for a splash, skipping the unit that was
 * originally attacked, and destroys its own object in FitUnitsOver. BaseData must run before
 * FitUnitsEffect, because it supplies the speller, the excluded unit and the damage.
 */
using UnityEngine;

public class SpurtingAtkUnits : MonoBehaviour {
	private float damage;
	private UnitSpace.DamageType damageType;
	private GameObject speller;
	
	private GameObject source;
	
	void FitUnitsEffect () {
		ColliderSphereFrame mono = GetComponent<ColliderSphereFrame>();
		State state;
		// Null entries are skipped, and the attacked unit passed to BaseData takes no splash
		// damage.
		foreach (GameObject unit in mono.FitUnits) {
			if (!unit || unit == source)
				continue;
			state = unit.GetComponent<State>();
			state.DamageTargetUnEvent(speller, damage, damageType);
		}
	}
	
	void FitUnitsOver () {
		Destroy(gameObject);
	}
	
	public void BaseData (GameObject unit, GameObject attacked, float data, UnitSpace.DamageType type) {
		speller = unit;
		source = attacked;
		damage = data;
		damageType = type;
	}
}
