/*
 * Deals a flame bomb's two damage stages to the units gathered by the ColliderSphereFrame on the
 * same object, then FitUnitsOver marks the visual for deletion and destroys this object.
 */
using UnityEngine;
using UnitSpace;

public class FlameBombUnits : MonoBehaviour
{
	private GameObject speller;
	private GameObject effect;
    float damage;
    float damageDelay;    
    SkillType skillType;
    DamageType damageType;

	int once = 0;
	
	void FitUnitsEffect()
    {
		// The first call uses the impact damage and the cast's damage type, and every later call
		// uses the delayed damage as magic; with damage 75 and damageDelay 20, the first pass
		// deals 75 and each later pass deals 20.
		once ++;
		ColliderSphereFrame frame = GetComponent<ColliderSphereFrame>();
        if (once > 1)
        {
			State hitState;
			foreach (GameObject fit in  frame.FitUnits)
            {
				// Destroyed units still in the list compare false and are skipped.
				if (!fit)
					continue;
                
				hitState = fit.GetComponent<State>();
				hitState.SkillDamage(speller, damageDelay, DamageType.magic, skillType);
			}
		}
        else
        {
			State hitState;
			foreach (GameObject fit in  frame.FitUnits)
            {
				if (!fit)
					continue;   

				hitState = fit.GetComponent<State>();
				hitState.SkillDamage(speller, damage, damageType, skillType);
			}	
		}
	}
	
	void FitUnitsOver()
    {
		effect.AddComponent<EffectDelete>();
	     	  
		Destroy(gameObject);	
	}
	
	public void BaseData(GameObject unit, GameObject eff, float data, float dataDelay, 
        SkillType sType, DamageType dType)
    {
		speller = unit;
		effect = eff;
		damage = data;
		damageDelay = dataDelay;
        skillType = sType;
        damageType = dType;
	}
}
