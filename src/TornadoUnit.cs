/*
 * Once per second, deals the tornado's damage to the units returned by Unit.GetRangeUnits for its
 * range and the skill's unit and relation filters, with the summon as the damage source. BaseData
 * must run first, since it supplies the State, filters and values that Update reads.
 */
using UnityEngine;

public class TornadoUnit : MonoBehaviour
{
	float range;
	float data;
	float runTime;
	float curTime;
	State tornadoState;
	GameObject summon = null;
	UnitSpace.DamageType damageType;
	UnitSpace.SkillType skillType;
	public bool[] unitType;
	public bool[] relaType;

	void Update()
	{
		// With BaseData at time 5.0, the first hit comes on the first frame after 6.0, then
		// roughly every second.
		if (Time.time > runTime + 1.0f)
		{
			runTime = Time.time;
			if (!tornadoState.IsDead)
			{
				GameObject[] units = Unit.GetRangeUnits(this.gameObject, range, unitType, relaType);
				State state;
				foreach (GameObject unit in units)
				{
					state = unit.GetComponent<State>();
					state.SkillDamage(summon, data, damageType, skillType);
				}
			}
			else
			{
				this.enabled = true;
			}
		}
	}

	public void BaseData(GameObject source, GameObject tornado, float rangeData, float damage)
	{
		SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = source.GetComponent<SpellTarget>();
		damageType = spellTarget.damageType;
		skillType = skillInfo.skillType;
		unitType = skillInfo.unitType;
		relaType = skillInfo.relaType;

		tornadoState = tornado.GetComponent<State>();
		summon = tornado;
		range = rangeData;

		summon = tornado;
		data = damage;

		runTime = Time.time;
	}
}
