/*
 * Per-unit state of an active MentalityForce: at each attack end it charges MP and deals extra
 * damage to the attacked unit. AddMentalityForce copies the filters, damage type, cost and rate
 * from the source skill. RemoveMentalityForce unhooks the event and destroys the component.
 */
using UnityEngine;

public class MentalityForceMono : MonoBehaviour
{
	public float mp;
	public float rate;
	public UnitSpace.DamageType damageType;
	public bool[] unitType;
	public bool[] relaType;
	public GameObject source;

	private State state;
	private GameObject speller;

	public UnitSpace.DamageType DamageType { get{return damageType;} }

	void Start()
	{
		state = transform.parent.GetComponent<State>();
		// Start runs after the AddComponent call that AddMentalityForce follows, so speller is
		// still null there; that first call has no old source and does not use it.
		speller = transform.parent.gameObject;
		state.triggerCtrl.AddEventString(ref state.triggerCtrl.atkEndEvent, "MentalityForce");
	}

	private void MentalityForceTrigger()
	{
		GameObject obj = GetComponent<TriggerCtrl>().attacked;
		float data = IsCanDone(obj);
		if(data == 0)
			return;

		State targetState = obj.GetComponent<State>();
		
		targetState.DamageTarget(state.gameObject, data, damageType);
	}

	public float IsCanDone(GameObject target)
	{
		if(UnitBuff.AllowTarget(speller, target, unitType, relaType))
		{
			if(state.MP >= mp)
			{
				state.MP -= mp;
				// E.g. intellect 50 plus politics 30 at rate 0.3 gives 24.
				float datas = (state.soulCore.intellectSum + state.soulCore.politicsSum) * rate;
				// When the remaining MP cannot pay for the next attack, the skill is switched off,
				// which destroys this component; the current hit still lands.
				if(state.MP < mp)
				{
					MentalityForce mono = source.GetComponent<MentalityForce>();
					mono.CancelSpecialSkillEffect(speller);
				}

				return datas;
			}
			else
			{
				MentalityForce mono = source.GetComponent<MentalityForce>();
				mono.CancelSpecialSkillEffect(speller);
				return 0;
			}
		}
		else
			return 0;
	}

	public void AddMentalityForce(GameObject mono)
	{
		// The new source is stored before the old one is cancelled, so the old
		// RemoveMentalityForce call sees a mismatch and leaves this component alive.
		GameObject oldSource = source;
		source = mono;
		if(oldSource)
		{
			MentalityForce oldMono = oldSource.GetComponent<MentalityForce>();
			oldMono.CancelSpecialSkillEffect(speller);
		}

		SpellTarget spellTarget = source.GetComponent<SpellTarget>();
		unitType = spellTarget.unitType;
		relaType = spellTarget.relaType;
		damageType = spellTarget.damageType;
		
		MentalityForce sourceMono = source.GetComponent<MentalityForce>();
		this.mp = sourceMono.MP;
		this.rate = sourceMono.Rate() * 0.01f;
	}

	public void RemoveMentalityForce(GameObject remove)
	{
		if(remove != this.source)
			return ;
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "MentalityForce");
		Destroy(this);
	}
}
