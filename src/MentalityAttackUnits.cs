/*
 * Carrier component on the sphere frame. BaseData stores the cast's values and the skill's damage
 * type. FitUnitsEffect passes them to a MentalityAttackUnit on every unit in the frame's FitUnits
 * list, and FitUnitsOver destroys the frame object.
 */
using UnityEngine;

public class MentalityAttackUnits : MonoBehaviour
{
	private int time;
	private UnitSpace.DamageType damageType;
	private float delayTime, damage, stuneTime;
	private GameObject speller, source;

	void FitUnitsEffect()
	{
		ColliderSphereFrame frame = GetComponent<ColliderSphereFrame>();
		foreach(GameObject obj in frame.FitUnits)
		{
			if(!obj)
				continue;
			State state = obj.GetComponent<State>();
			MentalityAttackUnit mono = state.triggerCtrl.GetComponent<MentalityAttackUnit>();
			// Reuses an existing component, so a target holds one effect at a time.
			if(!mono)
				mono = state.triggerCtrl.gameObject.AddComponent<MentalityAttackUnit>();
			mono.BaseData(speller, source, delayTime, damage, time, stuneTime, damageType);
		}
	}

	void FitUnitsOver()
	{
		Destroy(gameObject);
	}

	public void BaseData(GameObject unit, GameObject skill, float delay, float data, int number, float stune)
	{
		damageType = skill.GetComponent<SpellTarget>().damageType;
		speller = unit; source = skill; delayTime = delay; damage = data; time = number; stuneTime = stune;
	}
}
