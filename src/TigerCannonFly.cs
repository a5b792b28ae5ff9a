/*
 * Carries one cannon shell's values. TigerCannonBomb damages each unit from the shared sphere
 * frame that lies within range of the shell and applies DefendUnit with def for delayTime. It then
 * calls CannonBomb on the frame's TigerCannonFire so that component can count landed shells. Mono
 * must be set before the bomb runs.
 */
using UnityEngine;

public class TigerCannonFly : MonoBehaviour
{
	GameObject speller = null;
	float data;
	float range;
	float def;
	float delayTime;
	ColliderSphereFrame mono;
	UnitSpace.SkillType skillType;
	UnitSpace.DamageType damageType;

	public ColliderSphereFrame Mono
	{
		set
		{
			mono = value;
		}
	}

	public void BaseData(GameObject unit, float damData, float rangeData, float defData, float timeData, UnitSpace.SkillType sType, UnitSpace.DamageType dType)
	{
		speller = unit;
		data = damData;
		range = rangeData;
		def = defData;
		delayTime = timeData;
		skillType = sType;
		damageType = dType;
	}

	void TigerCannonBomb()
	{
		State state;
		foreach (GameObject unit in mono.FitUnits)
		{
			// range was already converted with Data.YardToRange by TigerCannonFire, so it compares
			// directly with world distance.
			if (unit && Vector3.Distance(transform.position, unit.transform.position) < range)
			{
				state = unit.GetComponent<State>();
				state.SkillDamage(speller, data, damageType, skillType);
				UnitBuff.DefendUnit(unit, def, delayTime, 3);
			}
		}
		TigerCannonFire fire = mono.GetComponent<TigerCannonFire>();
		fire.CannonBomb();
	}
}
