/*
 * Per-caster timer for the fire aura. FireHeartTiming copies a FireHeart's values and starts
 * pulsing, and Update runs FireHeartEffect every interval seconds. CancelTiming stops it, but only
 * for the skill that started it.
 */
using UnityEngine;

public class FireHeartMono : MonoBehaviour {

	private UnitSpace.DamageType damType;
	private int rate;
	private float data;
	private float range;
	private float interval;
	private float hp;
	private bool[] unitType;
	private bool[] relaType;

	private float runTime = 0;
	private bool onTiming;
	private GameObject speller;
	private FireHeart fireHeart;
	private UnitSpace.SkillType skillType;

	void Update () {
		if(onTiming)
		{
			// runTime starts at 0 and is reset only after a pulse, so the first pulse can come on
			// the very next frame.
			if(Time.time > runTime + interval)
			{
				FireHeartEffect(speller);
				runTime = Time.time;
			}
		}
	}

	public void FireHeartTiming(GameObject unit,FireHeart mono, float addData)
	{
		// A running aura is first cancelled through its own skill. That call reaches CancelTiming
		// and clears the fields before they are overwritten.
		if(speller)
		{
			fireHeart.CancelSpecialSkillEffect(speller);
		}
		onTiming = true;
		speller = unit;
		fireHeart = mono;
		skillType = mono.transform.parent.GetComponent<SkillInfo>().skillType;
		SpellTarget target = mono.GetComponent<SpellTarget>();
		unitType = target.unitType;
		relaType = target.relaType;
		damType = mono.DamageType;
		rate = mono.Rate;
		data = mono.Valu + addData;
		range = mono.Range;
		interval = mono.Interval;
		hp = mono.HP;
	}

	public void CancelTiming(FireHeart mono)
	{
		if(mono != fireHeart) return;
		onTiming = false;
		speller = null;
		fireHeart = null;
	}
	
	/// <summary>
	/// 烈火之心产生的效果
	/// </summary>
	private void FireHeartEffect(GameObject unit)
	{
		State unitState = unit.GetComponent<State>();
		// Each pulse costs hp health (10 by default). If the caster is dead or has less health
		// than that, the aura ends instead.
		if(unitState.IsDead || unitState.HP < hp)
		{
			fireHeart.CancelSpecialSkillEffect(unit);
			return;
		}
		unitState.HP -= hp;
		GameObject[] units = Unit.GetRangeUnits(unit, unit.transform, range, unitType, relaType);
		float hpTotle = 0;
		foreach(GameObject target in units)
		{
			hpTotle += Unit.SkillDamage(speller, target, data, damType, skillType);
		}
		// Heals rate percent of the damage dealt. For example, 200 total damage at rate 10 heals
		// 20.
		unitState.AddHP(hpTotle * rate * 0.01f);
	}

}
