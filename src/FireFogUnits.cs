/*
 * Deals the fog's repeated area damage. FireFogUnits is attached by FireFog, receives its speller,
 * damage and types through BaseData, and on each FitUnitsEffect call damages every live unit
 * inside the sibling ColliderSphereFrame.
 */
using UnityEngine;

public class FireFogUnits : MonoBehaviour {

	int curTime = 0;
	int delayTime = 1;

	float data;
	GameObject speller;
	UnitSpace.DamageType damageType;
	UnitSpace.SkillType skillType;

	//地检区域内单位触发迷雾
	void FitUnitsEffect()
	{
		curTime++;
		// The first delayTime calls are skipped: with delayTime 1, the first call returns and
		// damage starts on the second.
		if(curTime <= delayTime)
		{
			return;
		}
		ColliderSphereFrame frame = GetComponent<ColliderSphereFrame>();
		foreach(GameObject unit in frame.FitUnits)
		{
			if(!unit)
			{
				continue;
			}
			State state = unit.GetComponent<State>();
			//技能伤害
			state.SkillDamage(speller,data,damageType,skillType);			
		}
	}
	//触发结束
	void FitUnitsOver()
	{
		// The parent is the fireFog effect object that FireFog set up.
		transform.parent.gameObject.AddComponent<EffectDelete>();
	}

	//基本数据
	public void BaseData(GameObject source,float dataData)
	{
		SkillInfo skill = source.transform.parent.GetComponent<SkillInfo>();
		SpellTarget target = source.GetComponent<SpellTarget>();
		damageType = target.damageType;
		skillType = skill.skillType;
		speller = skill.owner;
		data = dataData;
	}
}
