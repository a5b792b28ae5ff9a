/*
 * Holds an active WolfSpear effect on a unit's trigger controller. It registers for attack-end
 * events, poisons each attacked unit that passes the skill's target filters, and exposes its
 * poison values for missiles to copy. BaseData creates the defence buff once with WolfSpearBuff
 * attached, and on later calls updates the buff's data and resets it; in both cases the buff timer
 * restarts.
 */
using UnityEngine;

public class WolfSpearMono : MonoBehaviour {
	private	int 	overlay;
	private	float 	atkSpd;
	private	float 	movSpd;
	private	float	poison;
	private	float	delayTime;
	
	private Object	lineBuff;
	private GameObject  speller;
	private GameObject	defBuff;
	private	bool[]	unitType;
	private	bool[]	relaType;
	
	void Start () {
		TriggerCtrl ctrl = GetComponent<TriggerCtrl>();
		ctrl.AddEventString(ref ctrl.atkEndEvent, "WolfSpear");
	}
	
	void	WolfSpearTrigger(){
		TriggerCtrl ctrl = GetComponent<TriggerCtrl>();
		if(IsCanDone(ctrl.attacked)){
			UnitBuff.PoisonUnit(speller, ctrl.attacked, poison, atkSpd, movSpd, overlay, 5);
		}
	}
	
	public bool	IsCanDone(GameObject target){
		if(UnitBuff.AllowTarget(speller, target, unitType, relaType)){
			return true;
		}
		return false;
	}
	
	public void BaseData(GameObject source, float defData,
	                     float atkSpdData, float movSpdData,
	                     float poisonData, int overlayData, float timeData){
		SpellTarget 	target = source.GetComponent<SpellTarget>();
		unitType = target.unitType;
		relaType = target.relaType;
		
		// The speller is the unit that owns this controller, so poison is applied on behalf of the
		// buffed unit.
		speller = transform.parent.gameObject;
		atkSpd = atkSpdData;
		movSpd = movSpdData;
		poison = poisonData;
		overlay = overlayData;
		delayTime = timeData;
		
		State   state = speller.GetComponent<State>();

		BuffInfo	buff;
		
		if(!defBuff){
			defBuff = Instantiate(Resources.Load("BuffMagic/wolfSpear_def")) as GameObject;
			defBuff.AddComponent<WolfSpearBuff>();
			buff = defBuff.GetComponent<BuffInfo>();
			buff.BaseData(state.gameObject, source);
			buff.isDelete = true;
			buff.data = defData;
			state.AddUnitBuff(defBuff);
		}else{
			buff = defBuff.GetComponent<BuffInfo>();
			buff.data = defData;
			state.ResetBuffEffect(buff);			
		}
		buff.DelayBuffTiming(speller, delayTime);
	}
	
	/// <summary>
	/// Reached from WolfSpearBuff when the defence buff ends. It unregisters the event so no
	/// further poisoning happens, then removes only this component.
	/// </summary>
	public void	RemoveEffect(){
		State state = transform.parent.GetComponent<State>();
		state.triggerCtrl.RemoveEventString(ref state.triggerCtrl.atkEndEvent, "WolfSpear");
		Destroy(this);
	}
	
	public float AtkSpd{
		get{
			return atkSpd;
		}
	}
	
	public float MovSpd{
		get{
			return movSpd;
		}
	}
	
	public float Poison{
		get{
			return poison;
		}
	}
	
	public int Overlay{
		get{
			return overlay;
		}
	}
}
