/*
 * Deals impact damage and a stun once to everything its frame catches, then deals magic damage at
 * the rate value every second until the duration ends.
 */
using UnityEngine;

public class CometImpactUnit : MonoBehaviour
{
	private float intervalTime = 1;
	private float damage = 0;
	private float stuneTime = 0;
	private float lastTime = 0;
	private float runTime = 0;
    private float damData = 0;
    private GameObject speller;
    private UnitSpace.SkillType skillType;

	ColliderSphereFrame mono;
	bool toStune = false;

	void Start()
	{
		runTime = Time.time;
		// lastTime becomes an absolute end time: a duration of 8 starting at t=10 gives 18, so
		// ticks run at 10 through 17, eight in all, and the object is destroyed after the last.
		lastTime += runTime;
	}

    public void BaseData(GameObject unit, float data, float stune, float last, float rate, UnitSpace.SkillType sType)
    {
        speller = unit;
		damage = data;
		stuneTime = stune;
		lastTime = last;
        damData = rate;
        skillType = sType;
		// The frame is cached here, so BaseData must run before the first Update.
		mono = GetComponent<ColliderSphereFrame>();
    }

    void Update()
    {
		if (Time.time >= runTime)
		{
			runTime += intervalTime;
			foreach (GameObject fitUnit in mono.FitUnits)
			{
				if (fitUnit)
				{
					Unit.SkillDamage(speller, fitUnit, damData, UnitSpace.DamageType.magic, skillType);
				}
			}
			if (runTime >= lastTime)
			{
				Destroy(gameObject);
			}
		}
    }

	void FitUnitsEffect()
	{
		foreach (GameObject fitUnit in mono.FitUnits)
		{
			if (fitUnit)
			{
                Unit.SkillDamage(speller, fitUnit, damage, UnitSpace.DamageType.magic, skillType);
				UnitBuff.StuneUnit(speller, fitUnit, stuneTime);
			}
		}
	}
}
