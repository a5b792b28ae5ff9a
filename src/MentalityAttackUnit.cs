/*
 * Per-target effect on a unit's trigger object. Each hit of the skill's damage type raises that
 * damage by a growing percentage until the hit limit; the last hit stuns the target and deletes
 * the buff. BaseData must run first to set state and create the buff. The buff's removal handler
 * in MentalityAttackBuff then calls RemoveEffect.
 */
using UnityEngine;

public class MentalityAttackUnit : MonoBehaviour
{
	private int maxTime;
	private int curTime;
	private float damage;
	private float stuneTime;
	private float damageCount;
	private UnitSpace.DamageType damageType;
	private State state;
	private GameObject speller, skillBuff;

	void Start()
	{
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString(ref triggerCtrl.damagedEvent, "MentalityAttack");
	}

	private void MentalityAttackTrigger()
	{
		// A null state means BaseData has not run; once curTime reaches maxTime, later hits pass
		// unchanged.
		if(!state || curTime == maxTime)
			return;

		if(state.lastType != damageType)
			return;

		curTime ++;
		
		// Growth is linear in the hit count: with damage 0.05, hits one to five are multiplied by
		// 1.05, 1.10, 1.15, 1.20 and 1.25.
		state.lastDamage *= 1f + damage * curTime;
		damageCount += state.lastDamage;
		
		if(curTime == maxTime)
		{
			UnitBuff.StuneUnit(speller, state.gameObject, stuneTime);
			state.DeleteSelectBuff(skillBuff);
		}
	}

	public void RemoveEffect()
	{
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.RemoveEventString(ref triggerCtrl.damagedEvent, "MentalityAttack");
		Destroy(this);
	}

	public void BaseData(GameObject unit, GameObject source, float lastTime, float damageData, int timeData, float stuneData, UnitSpace.DamageType type) // 基础数据赋值
	{
		// Percent to fraction, e.g. 5 becomes 0.05.
		damage = damageData * 0.01f;
		maxTime = timeData;
		stuneTime = stuneData;
		damageType = type;
		speller = unit;
		state = transform.parent.GetComponent<State>();

		// A repeat cast refreshes the values and only extends the existing buff's timer; curTime
		// and damageCount are not reset.
		if(!skillBuff)
		{
			skillBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/mentalityAttack_icon"));
			skillBuff.transform.parent = transform;
			skillBuff.AddComponent<MentalityAttackBuff>();
			BuffInfo bufInfo = skillBuff.GetComponent<BuffInfo>();
			bufInfo.BaseData(unit, source);
			SkillMagic skillMagic = skillBuff.GetComponent<SkillMagic>();
			if(skillMagic)
				skillMagic.AddTargetMagic(state.gameObject);
			
			state.AddUnitBuff(skillBuff);
			bufInfo.DelayBuffTiming(state.gameObject, lastTime);
		}
		else
		{
			BuffInfo bufInfo = skillBuff.GetComponent<BuffInfo>();
			bufInfo.DelayBuffTiming(state.gameObject, lastTime);
		}
	}
}
