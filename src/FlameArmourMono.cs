/*
 * Holds the fire shield state on one unit and owns its buff object. BaseData stores the aura
 * values that FlameArmourBuff reads through the read-only properties. On the first call it creates
 * the flameArmour_def buff; later calls update that buff. Every call restarts the buff timer.
 */
using UnityEngine;

public class FlameArmourMono : MonoBehaviour {

	State targetState;
	State spellerState;

	float range;
	float damage;

	GameObject defBuff;
	GameObject speller;
	UnitSpace.SkillType skillType;
	UnitSpace.DamageType damageType;

	public float Range{
		get{return range;}
	}
	public float Damage{
		get{return damage;}
	}
	public UnitSpace.SkillType SkillType{
		get{return skillType;}
	}
	public UnitSpace.DamageType DamageType{
		get{return damageType;}
	}

	public void BaseData(GameObject source,float defData,float rangeData,float dataData,float delayTime)
	{
		SkillInfo skill = source.transform.parent.GetComponent<SkillInfo>();
		speller = skill.owner;

		damage = dataData;
		range = rangeData;
		skillType = skill.skillType;
		damageType = source.GetComponent<SpellTarget>().damageType;

		spellerState = speller.GetComponent<State>();
		targetState = transform.parent.GetComponent<State>();

		if(!defBuff)
		{
			// The buff is created once and kept in defBuff; later casts go through the else
			// branch.
			defBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/flameArmour_def"),transform.position,transform.rotation);
			defBuff.transform.parent = transform;
			// FlameArmourBuff requires SpellTarget, so adding it also adds SpellTarget if the
			// prefab lacks one.
			defBuff.AddComponent<FlameArmourBuff>();
			BuffInfo info = defBuff.GetComponent<BuffInfo>();
			info.BaseData(speller,source);
			
			SkillMagic m = defBuff.GetComponent<SkillMagic>();
			if(m)
			{
				m.AddTargetMagic(targetState.gameObject);
			}
			
			UnitSpace.RelaType rType = UnitBuff.RelationState(spellerState,targetState);
			if(rType == UnitSpace.RelaType.friend)
			{
				// Only friends of the speller get the defence value; any other relation gets 0.
				info.data = defData;
			}else
			{
				info.data = 0;
			}
			info.isPurge = true;
			info.isDelete = true;
			targetState.AddUnitBuff(defBuff);
		}else
		{
			BuffInfo info = defBuff.GetComponent<BuffInfo>();
			UnitSpace.RelaType rType = UnitBuff.RelationState(spellerState,targetState);
			if(rType == UnitSpace.RelaType.friend)
			{
				info.data = defData;
			}else
			{
				info.data = 0;
			}
			// Changing data on an existing buff needs ResetBuffEffect to apply the new value.
			targetState.ResetBuffEffect(info);
		}
		// Both branches restart the timer, so a recast extends the armour by delayTime from now.
		defBuff.GetComponent<BuffInfo>().DelayBuffTiming(targetState.gameObject,delayTime);
	}
}
