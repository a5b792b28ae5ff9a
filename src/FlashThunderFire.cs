/*
 * Fires repeated lightning strikes at random points around a spell point for a fixed time. Each
 * strike damages the units in its ColliderSphereFrame that stand near it. BaseData must run right
 * after AddComponent, so that Start, which drops the component when no owner was set, sees the
 * values. Update spends the remaining time and destroys the whole frame object when it runs out.
 */
using UnityEngine;
using System;
using UnitSpace;

public class FlashThunderFire : MonoBehaviour
{
	float lastTime;	
    float radius;
    float range;
    float data;

	float runTime;
	float intervalTime;

	ColliderSphereFrame mono;
	Vector3 spellPoint;
    DamageType damageType;
    SkillType skillType;
    GameObject speller;
	
	void Start()
    {
		mono = GetComponent<ColliderSphereFrame> ();
		if (!speller)
			Destroy(this);
	}
	
	void Update()
    {
		lastTime -= Time.deltaTime;
		// runTime starts equal to lastTime and steps down by intervalTime on each strike, with at
		// most one strike per frame; with count 5 and lastTime 2, strikes come about every 0.2
		// seconds, about eleven in all.
		if (lastTime < runTime)
        {
			runTime -= intervalTime;
			FlashThunderPoint();
		}
		if (lastTime < 0)
        {
			Destroy (gameObject);
		}
	}

    public void BaseData(GameObject source, float lastD, int countD, float rectD, float rangeD, float dataD)
    {
        SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
		skillType = skillInfo.skillType;
		speller = skillInfo.owner;

		spellPoint = skillInfo.spellPoint;
        damageType = source.GetComponent<SpellTarget>().damageType;
	   	intervalTime = 1.0f / countD;
        lastTime = lastD;
        runTime = lastTime;
        // Strike points spread over a square of half-width radius, which is two thirds of the
        // converted area size.
        radius = Data.YardToRange(rectD) / 1.5f;
        range = Data.YardToRange(rangeD);
	   	data = dataD;
    }

	void FlashThunderPoint()
    {
        Vector3 point = new Vector3(spellPoint.x + UnityEngine.Random.Range(-radius, radius), spellPoint.y, 
            spellPoint.z + UnityEngine.Random.Range(-radius, radius));
		Skill.EffectOnPoint( point, "flashThunder", 3);
		
		State hitState;
		foreach(GameObject fit in mono.FitUnits)
        {
			if (!fit)
				continue;
			
			// Distance is measured in the horizontal x-z plane only, so height differences do not
			// matter.
			if (Vector2.Distance(new Vector2(fit.transform.position.x, fit.transform.position.z),
				new Vector2(point.x, point.z)) <= range)
            {
				hitState = fit.GetComponent<State>();
				hitState.SkillDamage(speller, data, damageType, skillType);
			}
		}
	}
}
