/*
 * Gives the parent unit immunity. Start registers the "Immune" damaged event, so ImmuneTrigger
 * sets TriggerCtrl.lastFloat and State.lastDamage to zero. BuffTime creates the timed buff once
 * and afterwards only lengthens it. The buff's removal calls RemoveEffect, which unregisters the
 * event and destroys this component.
 */
using UnityEngine;

public class UnitImmuneMono : MonoBehaviour {	
	private GameObject speller;	
	private GameObject buff;	
	/// <summary>
	/// When set, the buff's SkillMagic icon is hidden and the component removed, instead of being
	/// attached to the unit.
	/// </summary>
	private bool isNoMagic;
	
	private string fileType = "BuffType";
	private string buffType = "unitImmune";

	public GameObject Speller{
		set{speller = value;}
		get{return speller;}
	}		
	
	public string FileType{
		set{fileType = value;}
	}
	
	public string BuffType{
		set{buffType = value;}
	}
	
	public bool IsNoMagic{
		set{isNoMagic = value;}
	}
			
	void Start () {
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();	
		triggerCtrl.AddEventString(ref triggerCtrl.damagedEvent, "Immune");
	}

	void ImmuneTrigger(){
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();	
		triggerCtrl.lastFloat = 0;
		
		State state = transform.parent.GetComponent<State>();		
		state.lastDamage = 0;
	}
	
	public void BuffTime(float time){
		State state = transform.parent.GetComponent<State>();
		
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+ buffType)) as GameObject;
			buff.transform.parent = transform;
			buff.AddComponent<UnitImmuneBuff>();
			SkillMagic buffMagic = buff.GetComponent<SkillMagic>();
			
			if(buffMagic){
				if(!isNoMagic){
					buffMagic.AddTargetMagic(transform.parent.gameObject);	
				}
				else{
					buffMagic.isShowIcon = false;
					Destroy(buffMagic);
				}
			}
			
			state = transform.parent.GetComponent<State>();
			state.AddUnitBuff(buff);
		}
		
		BuffInfo buffInfo = buff.GetComponent<BuffInfo>();
		// The timer only grows. Example: TimeValue 4 and time 2 leaves 4.
		if(time > buffInfo.TimeValue){
			buffInfo.DelayBuffTiming(transform.parent.gameObject, time);
		}
	}
	
	/// <summary>
	/// Unlike BuffTime, this adds no UnitImmuneBuff and sets no timer.
	/// </summary>
	public void BuffEffect(){
		State state = transform.parent.GetComponent<State>();
		
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+ buffType)) as GameObject;
			buff.transform.parent = transform;		
			
			state = transform.parent.GetComponent<State>();			
			state.AddUnitBuff(buff);			
		}
	}
	
	public void RemoveEffect(){
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();	
		triggerCtrl.RemoveEventString(ref triggerCtrl.damagedEvent, "Immune");
		
		Destroy(this);
	}
}
