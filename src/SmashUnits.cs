/*
 * Deals the splash damage of one smash. BaseData stores the caster, the attacked unit, the damage
 * and the types. FitUnitsEffect damages each unit found by the sibling ColliderSphereFrame,
 * skipping destroyed entries and the attacked unit. FitUnitsOver then destroys the sphere object.
 */
using UnityEngine;
using UnitSpace;

public class SmashUnits : MonoBehaviour {

	private float damage;
	private SkillType skillType;
	private DamageType damageType;
	private GameObject speller;
	private GameObject source;

	void FitUnitsEffect()
	{
		ColliderSphereFrame colliderSphereFrame = GetComponent<ColliderSphereFrame>();
		State state;
		foreach ( GameObject unit in colliderSphereFrame.FitUnits )
		{
			if (!unit || unit == source) {
				continue;		
			}
			state = unit.GetComponent<State>();
			state.SkillDamage(speller, damage, damageType, skillType);
		}
	}

	void FitUnitsOver()
	{
		Destroy(gameObject);
	}

	public void BaseData(GameObject unit, GameObject attacked, float data, 
		DamageType type, SkillType sType)
	{
		speller = unit;
		source = attacked;
		damage = data;
		skillType = sType;
		damageType = type;
	}
}
