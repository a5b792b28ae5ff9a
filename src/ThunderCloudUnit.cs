/*
 * Strikes one random enemy from this object's ColliderSphereFrame with a lightning bolt, a hit
 * effect, skill damage and a palsy stun each time FitUnitsEffect runs. The source point, damage,
 * stun and types come from BaseData, which copies them from the casting skill. FitUnitsOver gives
 * the effect object an EffectDelete component, moves it under the level base and then destroys
 * this object.
 */
using UnityEngine;

public class ThunderCloudUnit : MonoBehaviour 
{
	Vector3 from;
	float data;
	float stune;
	bool isReady;
	GameObject speller = null;
	GameObject skillEffect;
	UnitSpace.DamageType damageType;
	UnitSpace.SkillType skillType;

	void FitUnitsEffect()
	{
		// The first call only sets isReady, so strikes begin on the second call.
		if (isReady)
		{
			ColliderSphereFrame mono = GetComponent<ColliderSphereFrame>();
			GameObject unit = Unit.GetRandomEnemy(mono.FitUnits);
			if (!unit) {
				return;
			}
			State state = unit.GetComponent<State>();
			Transform target = state.damagePoint;
			Skill.LightiningTransforms("lightThunder", from, target, 0.35f, 0.5f);
			Skill.EffectOnPoint(target.position, "lightThunderTarget", 2.0f);
			state.SkillDamage(speller, data, damageType, skillType);
			UnitBuff.StuneUnit(speller, unit, "unitStunePalsy", stune);
		}
		isReady = true;
	}

	void FitUnitsOver()
	{
		skillEffect.AddComponent<EffectDelete>();
		skillEffect.transform.parent = Data.levelBase;
		Destroy(this.gameObject);
	}

	public void BaseData(GameObject source, GameObject effect, float dataData, float stuneData, float offsetHigh)
	{
		SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
		// The bolt starts at the spell point's x and z but at height offsetHigh.
		from = new Vector3(skillInfo.spellPoint.x, offsetHigh, skillInfo.spellPoint.z);

		SpellTarget spellTarget = source.GetComponent<SpellTarget>();
		damageType = spellTarget.damageType;
		skillType = skillInfo.skillType;

		speller = skillInfo.owner;
		skillEffect = effect;
		data = dataData;
		stune = stuneData;
	}
}
