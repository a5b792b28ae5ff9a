/*
 * Burns a unit over time after a fireball hit. BaseData sets the damage and duration, then Start,
 * which runs later, creates the buff icon with that speller and source. Update deals delayDamage
 * roughly once per second until the duration runs out, then removes the buff and stops.
 */
using UnityEngine;

public class FireballRollMono : MonoBehaviour
{
	
	GameObject skillBuff;
	float delayTime;
	float delayDamage;
	float runTime;

	GameObject speller;
	GameObject source;
	UnitSpace.SkillType skillType;

	State state;

	// Use this for initialization
	void Start () 
	{
		state = transform.parent.GetComponent<State>();
		//buff 特效
		skillBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/fireballRoll_icon"));
		skillBuff.transform.parent = transform;
		skillBuff.AddComponent<FireballRollBuff>();
		BuffInfo info = skillBuff.GetComponent<BuffInfo>();
		info.BaseData(speller,source);
		
		// The buff is marked purgeable and a debuff.
		info.isPurge = info.isDeBuff = true;
		SkillMagic m = skillBuff.GetComponent<SkillMagic>();
		if(m)
		{
			m.AddTargetMagic(state.gameObject);
		}
		
		state.AddUnitBuff(skillBuff);
	}
	
	// Update is called once per frame
	void Update ()
	{
		delayTime -= Time.deltaTime;
		//伤害
		if(delayTime < runTime-1.0f)
		{
			runTime -= 1.0f;
			state=transform.parent.GetComponent<State>();
			state.SkillDamage(speller,delayDamage,UnitSpace.DamageType.magic,skillType);
			//删除buff
			if(runTime < 1.0f)
			{
				state.DeleteSelectBuff(skillBuff);
				enabled = false;
			}
		}
	}

	//移除
	public void RemoveEffect()
	{
		Destroy(this);
	}

	//基本数据
	public void BaseData(GameObject unit,GameObject skill,float delay,float delayDam,UnitSpace.SkillType sType)
	{
		speller = unit;
		source = skill;
		// Setting both to the same value restarts the tick countdown from full.
		delayTime = runTime = delay;
		delayDamage = delayDam;
		skillType = sType;
	}
}
