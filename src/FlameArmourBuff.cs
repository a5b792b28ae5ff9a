/*
 * Runs the fire shield buff on an armoured unit. Start copies range, damage and types from the
 * target's FlameArmourMono and builds a sphere frame around the buff that reports to this object.
 * FitUnitsEffect damages every live unit in that frame. Update watches for the target's death.
 */
using UnityEngine;

//火盾

[RequireComponent(typeof(SpellTarget))]

public class FlameArmourBuff : MonoBehaviour {

	/// <summary>
	/// The target's State, used to detect its death.
	/// </summary>
	State targetState;

	/// <summary>
	/// Guards the death handling in Update so it runs once.
	/// </summary>
	bool isDead = false;

	float range;
	float damage;

	GameObject speller;
	GameObject prefab;
	UnitSpace.SkillType skillType;
	UnitSpace.DamageType damageType;

	void Start()
	{
		BuffInfo info = GetComponent<BuffInfo>();
		info.isPurge = true;
		info.isDelete = true;
		speller = info.speller;
		targetState = info.target.GetComponent<State>();
		FlameArmourMono mono = targetState.stateGroup.GetComponent<FlameArmourMono>();
		range = mono.Range;
		// These are read from the mono, whose BaseData has set them before this Start runs.
		damage = mono.Damage;
		skillType = mono.SkillType;
		damageType = mono.DamageType;

		prefab = UnitRange.FitUnitSphereFrame(speller,transform.position,range,GetComponent<SpellTarget>(),1.0f);
		// Setting Message to this object routes the frame's unit callbacks here.
		prefab.GetComponent<ColliderSphereFrame>().Message = gameObject;
		prefab.transform.parent = transform;
	}

	//地检区域内单位触发
	void FitUnitsEffect()
	{
		ColliderSphereFrame frame = prefab.GetComponent<ColliderSphereFrame>();
		foreach(GameObject unit in frame.FitUnits)
		{
			if(!unit)
			{
				continue;
			}
			State state = unit.GetComponent<State>();
			//伤害
			state.SkillDamage(speller,damage,damageType,skillType);			
		}
	}

	void Update()
	{
		if(!isDead && targetState.IsDead)
		{
			isDead = true;
			// On the target's death the buff is detached from it, and the target magic effects are
			// played once at their effect points for the buff's TimeValue.
			transform.parent = null;
			SkillMagic magics=GetComponent<SkillMagic>();
			if(magics)
			{
				BuffInfo info = GetComponent<BuffInfo>();
				foreach(UnitSpace.BuffEffect effect in magics.targetMagic)
				{
					Skill.EffectOnPoint(Unit.FindEffectPoint(targetState,effect.point,effect.isBone).position,effect.effect,info.TimeValue);
				}
			}
		}
	}
}
