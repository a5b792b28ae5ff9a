/*
 * Deals splash damage on a unit's attacks. Start hooks the attack-end event. Each hit then deals a
 * share of its damage to other units around the struck one, paying the AP cost or halving the
 * splash when AP falls short. AddSweepEnemy loads values from the current SweepEnemy source, and
 * only that source can remove this component.
 */
using UnityEngine;
using UnitSpace;

public class SweepEnemyMono : MonoBehaviour {

	private float ap;
	private float range;
	private float rate;
	private DamageType damageType;
	private bool[] unitType;
	private bool[] relaType;
	
	private State state;
	private GameObject source;
	private GameObject speller;
	private void Start() {
		state = transform.parent.GetComponent<State>();
		speller = transform.parent.gameObject;
		state.triggerCtrl.AddEventString(ref state.triggerCtrl.atkEndEvent, "SweepEnemy");
	}

	private void SweepEnemyTrigger() {
		GameObject attacked = GetComponent<TriggerCtrl>().attacked;
		float damage = GetComponent<TriggerCtrl>().lastFloat;
		GameObject[] units = Unit.GetPointRangeUnits(
			speller, attacked.transform.position , range, 
			unitType, relaType);
		// AP is spent even when no other unit is in range. With lastFloat 100 and rate 0.35, each
		// neighbour takes 35, or 17.5 without enough AP.
		if( state.AP >= ap ) {
			state.AddAP( -ap );
		} else {
			damage *= 0.5f;
		}
		foreach( GameObject unit in units ) {
			if( unit != attacked ) {
				unit.GetComponent<State>().DamageTarget( speller, damage*rate, damageType );
			}
		}
	}

	public void AddSweepEnemy( GameObject mono ) {
		GameObject prevSource = source;
		// source is replaced before the old skill is cancelled, so the old skill's
		// RemoveSweepEnemy sees a mismatch and this component survives. On the first call
		// prevSource is null, so the speller field, set only in Start, is not yet needed.
		source = mono;
		SweepEnemy skill;
		if( prevSource ) {
			skill = prevSource.GetComponent<SweepEnemy>();
			skill.CancelSpecialSkillEffect(speller);
		}
		SpellTarget spellTarget = source.GetComponent<SpellTarget>();
		unitType = spellTarget.unitType;
		relaType = spellTarget.relaType;
		damageType = spellTarget.damageType;
		skill = source.GetComponent<SweepEnemy>();
		ap = skill.AP;
		range = skill.Range();
		rate = skill.Rate * 0.01f;
	}

	public void RemoveSweepEnemy (GameObject remove) {
		if( remove != source ) return;
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "SweepEnemy");
		Destroy (this);
	}
}
