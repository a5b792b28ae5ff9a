/*
 * Scales the damage a unit takes, multiplying State.lastDamage by rateData percent on each damaged
 * event, for lastData seconds, or with no countdown when that is 0 or less.
 */
using UnityEngine;

public class UnitRateDamaged : MonoBehaviour {
	private float rate = 0;
	private float lastTime = 0;
	private bool isTiming = false;
	
	void Start(){
		TriggerCtrl threader = GetComponent<TriggerCtrl>();
		threader.AddEventString(ref threader.damagedEvent, "UnitRateDamaged");
	}
	
	private void Update(){
		if(!isTiming)
			return;
		lastTime -= Time.deltaTime;
		if(lastTime < 0){
			TriggerCtrl threader = GetComponent<TriggerCtrl>();
			threader.RemoveEventString(ref threader.damagedEvent, "UnitRateDamaged");
			Destroy(this);
		}
	}
	
	#region - Combat Trigger -
	private void UnitRateDamagedTrigger(){
		State target = transform.parent.GetComponent<State>();
		target.lastDamage *= rate;
	}
	#endregion
	
	public void RateDamagedDelayTime(float rateData, float lastData){
		// Example: 50 halves the damage, and -10 clamps to 0, so the damage becomes zero.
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
