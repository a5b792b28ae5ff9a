/*
 * Deals the damage stored by BaseData to a Missile's target when MultipleArrow runs, crediting the
 * missile's speller as the source.
 */
using UnityEngine;

public class MultipleArrowUnit : MonoBehaviour {
	private float damage;
	private UnitSpace.DamageType damageType;

	void MultipleArrow () {
		Missile missile = GetComponent<Missile>();
		State state = missile.target.GetComponent<State>();
		state.DamageTargetUnEvent(missile.speller, damage, damageType);
	}
	
	public void BaseData (float damageData, UnitSpace.DamageType dType) {
		damage = damageData;
		damageType = dType;
	}
}
