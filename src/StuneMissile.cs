/*
 * Adds a stun hit to a Missile when the speller's StuneMono allows it for the target. Start asks
 * IsCanDone once. On success it copies vaul, delay and the damage type and registers "Stune" on
 * the missile's attack-end event; otherwise the component removes itself. StuneTrigger then stuns
 * the target for delay and deals vaul damage of that type.
 */
using UnityEngine;

public class StuneMissile : MonoBehaviour {
	
	private float vaul;
	private float delay;
	private UnitSpace.DamageType damType;
	private bool toDone;
	
	void Start () {
		Missile missile = GetComponent<Missile>();
		StuneMono mono = missile.speller.GetComponent<State>().triggerCtrl.GetComponent<StuneMono>();
		toDone = mono.IsCanDone(missile.target);
		if (toDone) {
			missile.AddEventString(ref missile.atkEndEvent, "Stune");
			vaul = mono.Vaul;
			delay = mono.Delay;
			damType = mono.DamType;
		} else {
			Destroy(this);
		}
	}
	
	void StuneTrigger () {
		if (!toDone) return;
		Missile missile = GetComponent<Missile>();
		// Applies the stun first, then calls DamageTarget for the vaul damage.
		UnitBuff.StuneUnit(missile.speller, missile.target, delay);
		missile.target.GetComponent<State>().DamageTarget(missile.speller, vaul, damType);
	}
}
