/*
 * Missile add-on that checks at launch whether the caster's MentalityForceMono can pay. If it can,
 * the add-on stores the extra damage and hooks the missile's attack-end event; otherwise it
 * removes itself.
 */
using UnityEngine;

public class MentalityForceMissile : MonoBehaviour
{
	private float data;
	private UnitSpace.DamageType damageType;
	
	void Start()
	{
		Missile mono = GetComponent<Missile>();
		MentalityForceMono mf = mono.speller.GetComponent<State>().triggerCtrl.GetComponent<MentalityForceMono>();
		if(mf)
		{
			// MP is spent here, at launch, not when the missile lands.
			data = mf.IsCanDone(mono.target);
			if(data > 0)
			{
				damageType = mf.DamageType;
				mono.AddEventString(ref mono.atkEndEvent, "MentalityForce");
			}
			else
				Destroy(this);
		}
		else
			Destroy(this);
	}

	private void MentalityForceTrigger()
	{
		Missile mono = GetComponent<Missile>();
		State targetState = mono.target.GetComponent<State>();
		
		targetState.DamageTarget(mono.speller, data, damageType);
	}
}
