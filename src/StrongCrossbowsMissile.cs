/*
 * Stun for a single crossbow missile. At spawn it rolls the shooter's StrongCrossbowsMono once and
 * stores the result and the stun time. When its attack-end handler runs, it stuns the target only
 * if that early roll passed.
 */
using UnityEngine;

public class StrongCrossbowsMissile : MonoBehaviour {
	
	private float stune;
	private bool toStune;

	private void Start() {
		Missile missile = GetComponent<Missile>();
		missile.AddEventString(ref missile.atkEndEvent, "StrongCrossbows");

		StrongCrossbowsMono monoCtrl = missile.speller.GetComponent<State>().triggerCtrl.GetComponent<StrongCrossbowsMono>();
		toStune = monoCtrl.IsCanStune( missile.target );
		stune = monoCtrl.Stune;
	}

	private void StrongCrossbowsTrigger() {
		if( !toStune ) return;
		Missile missile = GetComponent<Missile>();
		UnitBuff.StuneUnit( missile.speller, missile.target, stune );
	}
}
