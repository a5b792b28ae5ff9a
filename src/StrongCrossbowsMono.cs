/*
 * Holds the crossbow loadout's running state on a unit's trigger controller. BaseData stores the
 * stun chance, stun time and target filters, and creates or refreshes the attack-speed buff. Start
 * hooks the attack-end event and a named cooldown. Each stun roll in IsCanStune, whether from here
 * or from a StrongCrossbowsMissile, is blocked while that cooldown runs. RemoveEffect unhooks the
 * event, restores the unit's model and destroys this component.
 */
using UnityEngine;
using UnitSpace;

public class StrongCrossbowsMono : MonoBehaviour {

	private float rate;
	private float stune;
	private GameObject atkSpdBuff;
	private State state;
	private bool onCD;
	private CoolDelay coolDelay;
	private bool[] unitType;
	private bool[] relaType;
	
	public float Stune {
		get	{
			return stune;
		}
	}

	private void Start() {
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "StrongCrossbows");

		// Uses the state field set in BaseData, so BaseData must run before Start.
		coolDelay = state.AssignCoolDelay("CrossbowsStune");
	}
	
	private void StrongCrossbowsTrigger() {
		GameObject attacked = GetComponent<TriggerCtrl>().attacked;
		if( !IsCanStune(attacked) ) return;
		UnitBuff.StuneUnit( state.gameObject, attacked, stune );
	}
	
	private void Update() {
		if( !state.IsAidoing ) return;
		// onCD mirrors the cooldown, but it is only refreshed while state.IsAidoing is true;
		// otherwise it keeps its last value.
		if( coolDelay.OnCoolDelay ) {
			if( !onCD ) {
				onCD = true;
			}
		} else {
			if( onCD ) {
				onCD = false;
			}
		}
	}

	public bool IsCanStune (GameObject target) {
		if( onCD ) return false;
		// Range(0, 99) yields 0 to 98, so a rate of 15 passes on 15 of 99 values. A pass starts
		// the cooldown at stune + 1, for example 2.2 s for a 1.2 s stun.
		if( Random.Range(0, 99) < rate && 
		    UnitBuff.AllowTarget(state.gameObject, target, unitType, relaType) ) {
			coolDelay.StartCoolDelay(stune+1);
			return true;
		}
		return false;
	}

	public void BaseData( GameObject source, float atkSpd, float delayTime, float rateData, float sTime ) {
		rate = rateData;
		stune = sTime;
		SpellTarget spellTarget = source.GetComponent<SpellTarget>();
		unitType = spellTarget.unitType;
		relaType = spellTarget.relaType;
		state = transform.parent.GetComponent<State>();
		BuffInfo atkSpdInfo;
		// The buff is created once. Later casts only update its data and reset its effect, and
		// both paths then extend its timing by delayTime.
		if( !atkSpdBuff ) {
			atkSpdBuff = (GameObject)Instantiate( Resources.Load("BuffMagic/strongCrossbows_atkSpd"), transform.position, transform.rotation );
			atkSpdBuff.transform.parent = transform;
			atkSpdBuff.AddComponent<StrongCrossbowsBuff>();
			atkSpdInfo = atkSpdBuff.GetComponent<BuffInfo>();
			atkSpdInfo.BaseData(state.gameObject, source);
			SkillMagic atkSpdMagic = atkSpdBuff.GetComponent<SkillMagic>();
			if( atkSpdMagic ) {
				atkSpdMagic.AddTargetMagic( state.gameObject );
			}
			atkSpdInfo.isDelete = true;
			atkSpdInfo.data = atkSpd;
			state.AddUnitBuff( atkSpdBuff );
		} else {
			atkSpdInfo = atkSpdBuff.GetComponent<BuffInfo>();
			atkSpdInfo.data = atkSpd;
			state.ResetBuffEffect( atkSpdInfo );
		}
		atkSpdInfo.DelayBuffTiming( state.gameObject, delayTime );
	}

	public void RemoveEffect() {
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "StrongCrossbows");
		State state = transform.parent.GetComponent<State>();
		Skill.EffectUnitPoint(state.gameObject, "summonDeath", "chest");
		state.isNoSetWeapo = false;
		state.isNoSetAnima = false;
		Unit.ResetHumanoidModel(state, state.action, state.weaponBone);
		state.monoCtrl.Stop ();

		Destroy( this );
	}
}
