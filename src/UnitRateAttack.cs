/*
 * Scales a unit's outgoing attack by a percentage. On each attack-spell event the trigger
 * multiplies the backuper's AI_Attack.AtkData, and Update unregisters and removes the component
 * once the time runs out.
 */
using UnityEngine;
public class UnitRateAttack : MonoBehaviour{
	private float rate = 0;
	private float lastTime = 0;
	private bool isTiming = false;

	void Start(){
		TriggerCtrl threader = GetComponent<TriggerCtrl>();
		threader.AddEventString(ref threader.atkSpellEvent, "UnitRateAttack");
	}

	private void Update(){
		if(!isTiming)
			return;
		lastTime -= Time.deltaTime;
		if(lastTime < 0){
			TriggerCtrl threader = GetComponent<TriggerCtrl>();
			threader.RemoveEventString(ref threader.atkSpellEvent, "UnitRateAttack");
			Destroy(this);
		}
	}

	#region - Combat Trigger -
	private void UnitRateAttackTrigger(){
		TriggerCtrl threader = GetComponent<TriggerCtrl>();
		AI_Attack attack = threader.backuper.GetComponent<AI_Attack>();
		attack.AtkData *= rate;
	}
	#endregion
	
	public void RateAttackDelayTime(float rateData, float lastData){
		// 150 gives ×1.5 and negative values give 0; a lastData of 0 or less turns the countdown
		// off.
		rate = rateData*0.01f;
		if(rate < 0)
			rate = 0;
		lastTime = lastData;
		if(lastTime > 0){
			isTiming = true;
		}
		else{
			isTiming = false;
		}
	}
}
