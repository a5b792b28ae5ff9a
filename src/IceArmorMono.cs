/*
 * Applies the strongest registered IceArmor to one unit. It registers "IceArmor" on the trigger's
 * attacked-begin event list and holds one defense buff whose data tracks the current source's Def.
 * Any allowed attacker is slowed with the current source's speeds and delay. Sources are kept in
 * skillSource, and the source with the highest curParms is current. When the last source is
 * removed, the component unregisters the event, deletes the buff and destroys itself.
 */
using UnityEngine;
using System.Linq; //toList

public class IceArmorMono : MonoBehaviour {

	private float def;
    private float atkSpd;
	private float movSpd;
	
    private	float delay;
    
	private GameObject defBuff;
	
	private IceArmor iceArmor;
	private State state;
	
	private float addData;
	private float sumData;
	private float runTime;
	
	private	void Start(){
		TriggerCtrl trigger = GetComponent<TriggerCtrl>();
		trigger.AddEventString(ref trigger.atkedBeginEvent, "IceArmor");
		
	}
    private void IceArmorTrigger(){
		TriggerCtrl trigger = GetComponent<TriggerCtrl>();
		// The attacker filter comes from the current source's SpellTarget. Delay() is called on
		// every trigger, so SkillAddition bonuses are always current.
		if(UnitBuff.AllowTarget(state, trigger.attacker, curSource.GetComponent<SpellTarget>())){
			UnitBuff.RetardUnit(trigger.attacker, atkSpd, movSpd, iceArmor.Delay());
		}
	}
	
	private GameObject curSource;
	private int curParms;

    private GameObject[] skillSource = new GameObject[0];
    private void ResetCurSourceData(GameObject source, IceArmor mono){
		iceArmor = mono;
		state = transform.parent.GetComponent<State>();
		// The buff is touched only when Def changes; def starts at 0, so the first nonzero Def
		// creates the buff.
		if(def != mono.Def){
			def = mono.Def;
			if(!defBuff){
				defBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/iceArmor_def"), transform.position, transform.rotation);
				BuffInfo buffInfo = defBuff.GetComponent<BuffInfo>();
				buffInfo.data = def;
				// The buff is created once and parented here, so later Def changes only update
				// buffInfo.data and call ResetBuffEffect.
				state.AddUnitBuff(defBuff);
				defBuff.transform.parent = transform;
			}else{
				BuffInfo buffInfo = defBuff.GetComponent<BuffInfo>();
				buffInfo.data = def;
				state.ResetBuffEffect(buffInfo);
			}
		}

		def = mono.Def;
		atkSpd = mono.AtkSpd;
		movSpd = mono.MovSpd;

	}
	
	public void AddSource(GameObject source, IceArmor mono){
		// A strictly higher curParms replaces the current source, while a tie keeps the earlier
		// one.
		if(!curSource || mono.curParms > curParms){
			curSource = source;
			curParms = mono.curParms;
			ResetCurSourceData(curSource, mono);
		}
		foreach(GameObject unit in skillSource){
			if(unit && unit == source){
				return ;
			}
		}
        System.Collections.Generic.List<GameObject> sourceList = new System.Collections.Generic.List<GameObject>();
		sourceList = skillSource.ToList();
		sourceList.Add(source);
		skillSource = new GameObject[sourceList.Count];
		sourceList.CopyTo(skillSource);
	}
	
	public void RemoveSource(GameObject source){
		System.Collections.Generic.List<GameObject> sourceList = new System.Collections.Generic.List<GameObject>();
		if(source == curSource){
			curSource = null;
			// Setting -1 lets any surviving source win the rescan below.
			curParms = -1;
		}
		IceArmor unit = null;
		foreach(GameObject sourceUnit in skillSource){
			if(sourceUnit && sourceUnit != source){
				sourceList.Add(sourceUnit);
				unit = sourceUnit.GetComponent<IceArmor>();
				if(unit.curParms > curParms){
					curSource = sourceUnit;
					curParms = unit.curParms;
				}
			}
		}
		if(sourceList.Count > 0){
			skillSource = new GameObject[sourceList.Count];
			sourceList.CopyTo(skillSource);
			ResetCurSourceData(curSource, curSource.GetComponent<IceArmor>());
		}else{
			TriggerCtrl trigger = GetComponent<TriggerCtrl>();
			trigger.RemoveEventString(ref trigger.atkedBeginEvent, "IceArmor");
			State state = transform.parent.GetComponent<State>();
			// The buff is deleted from the State and the event string is removed before the
			// component destroys itself.
			state.DeleteSelectBuff(defBuff);
			Destroy(this);
		}
	}
}
