/*
 * Gives the owner a timed miss buff and, while the component exists, damages units around the
 * speller whenever the controller's attack-end event fires under the name WishesMachetes. BaseData
 * stores the damage, range and targeting filters, creates the miss buff once and re-arms it on
 * later calls. Update removes only this component after the delay.
 */
using UnityEngine;

public class	WishesMachetesMono : MonoBehaviour{
	private float	data;
	private float 	range;
	private GameObject	missBuff;
	
	private GameObject	speller;
	private UnitSpace.DamageType damageType;
	private	SkillInfo	skillInfo;
	private	bool[] 	unitType;
	private	bool[]	relaType;
	private	float	delayTime = 8.0f;
	
	void Start () {
		TriggerCtrl 	ctrl = GetComponent<TriggerCtrl>();
		ctrl.AddEventString(ref ctrl.atkEndEvent, "WishesMachetes");
	}
	
	void WishesMachetesTrigger(){
		GameObject[] 	units = Unit.GetRangeUnits(speller, range, unitType, relaType);
		State 	state;
		foreach(GameObject unit in units){
			state = unit.GetComponent<State>();
			// Every unit returned within range of the speller takes the same data damage, using
			// the skill's damage type.
			state.DamageTarget(speller, data, damageType);
		}
	}
	
	void Update(){
		delayTime -= Time.deltaTime;
		if(delayTime < 0){
			Destroy(this);
		}
	}
	
	public void BaseData(GameObject source, float miss, float rangeData, float damData, float delay){
		SkillInfo 	info = source.transform.parent.GetComponent<SkillInfo>();
		damageType = source.GetComponent<SpellTarget>().damageType;
		unitType = info.unitType;
		relaType = info.relaType;
		speller = info.owner;
		delayTime = delay;
		
		data = damData;
		range = rangeData;
		
		State	state = transform.parent.GetComponent<State>();
		if(!missBuff){
			missBuff = Instantiate(Resources.Load("BuffMagic/wishesMachetes_miss")) as GameObject;
			missBuff.transform.parent = state.triggerCtrl.transform;
			state.AddUnitBuff(missBuff);
		}
		BuffInfo 	buff = missBuff.GetComponent<BuffInfo>();
		buff.isDelete = true;
		buff.data = miss;
		buff.BaseData(speller, source);
		state.ResetBuffEffect(buff);
		buff.DelayBuffTiming(state.gameObject, delayTime);
	}
}
