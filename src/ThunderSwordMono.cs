/*
 * Holds the charges of a timed attack enchantment on a unit's trigger controller object. DelayTime
 * stores the values and attaches a buff icon, and Start registers "ThunderSword" on the attack-end
 * event list. ThunderSwordTrigger spends one charge per attack, hitting allowed targets with
 * damage, a stun and a jumping line. The component unregisters and removes itself when the charges
 * run out or when Update's countdown passes zero.
 */
using UnityEngine;

public class ThunderSwordMono : MonoBehaviour
{
	int jump;
	int rate;
	int curRate;
	float data;
	float stune;
	float delayTime;
	Object lineBuff;
	GameObject speller;
	GameObject skillBuff;
	bool[] unitType;
	bool[] relaType;

	void Start()
	{
		TriggerCtrl trigger = GetComponent<TriggerCtrl>();
		trigger.AddEventString(ref trigger.atkEndEvent, "ThunderSword");
	}

	void Update()
	{
		// delayTime comes from DelayTime, so the enchantment ends that many seconds after the last
		// cast even with charges left.
		delayTime -= Time.deltaTime;
		if (delayTime < 0.0f)
		{
			State st = transform.parent.GetComponent<State>();
			st.triggerCtrl.RemoveEventString(ref st.triggerCtrl.atkEndEvent, "ThunderSword");
			Destroy(this);
		}
	}

	void ThunderSwordTrigger()
	{
		// The charge is counted before the target check, so an attack on a disallowed target still
		// uses one.
		curRate++;
		TriggerCtrl atker = GetComponent<TriggerCtrl>();

		if(!UnitBuff.AllowTarget(transform.parent.gameObject , atker.attacked , unitType , relaType))
		{
			return;
		}

		if (curRate <= rate)
		{
			Transform g = atker.attacked.transform;
			GameObject line = (GameObject)Instantiate(Resources.Load("BuffMagic/thunderSwordLine"), g.position, Quaternion.identity);

			FittingUnits fitting = line.GetComponent<FittingUnits>();
			fitting.BaseData(speller, 225.0f);
			FittingUnitsJump fittingJump = line.GetComponent<FittingUnitsJump>();
			fittingJump.JumpTime = jump;

			ThunderSwordLine ts = line.GetComponent<ThunderSwordLine>();
			ts.ThunderSword(speller, data, stune);

			// Parenting the line to the target keeps it on the struck unit.
			line.transform.parent = g;
			State state = g.GetComponent<State>();
			state.DamageTarget(speller, data, UnitSpace.DamageType.magic);
			UnitBuff.StuneUnit(speller, g.gameObject, "unitStunePalsy", stune);

			// With rate 3, the third counted attack is the last, and it also deletes the buff
			// icon.
			if (curRate == rate)
			{
				state = transform.parent.GetComponent<State>();
				state.triggerCtrl.RemoveEventString(ref state.triggerCtrl.atkEndEvent, "ThunderSword");
				if (skillBuff)
				{
					state.DeleteSelectBuff(skillBuff);
				}
				Destroy(this);
			}
		}
	}

	public void DelayTime(GameObject source, GameObject unit, int rateData, int jumpData, float damData, float stuneData, float timeData)
	{
		speller = unit;
		rate = rateData;
		jump = jumpData;
		data = damData;
		stune = stuneData;
		delayTime = timeData;
		// Resetting curRate lets a recast restore every charge on a reused component.
		curRate = 0;

		SpellTarget spellTarget = source.GetComponent<SpellTarget>();
		unitType = spellTarget.unitType;
		relaType = spellTarget.relaType;

		State state = speller.GetComponent<State>();
		// The icon is created once, and later casts only extend its timing.
		if (!skillBuff)
		{
			skillBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/thunderSword_icon"));
			skillBuff.GetComponent<BuffInfo>().BaseData(speller, source);
			skillBuff.transform.parent = this.transform;
			SkillMagic magic = skillBuff.GetComponent<SkillMagic>();
			if (magic)
			{
				magic.AddTargetMagic(speller);
			}
			state.AddUnitBuff(skillBuff);
		}
		skillBuff.GetComponent<BuffInfo>().DelayBuffTiming(speller, delayTime);
	}
}
