/*
 * Handles each unit the fireball sphere touches. SphereHitEffect starts or refreshes a
 * FireballRollMono burn on the unit's triggerCtrl, then deals the direct damage.
 */
using UnityEngine;

public class FireballRollHit : MonoBehaviour {

	float damage;

	float delayTime;
	float delayDamage;

	GameObject speller;
	GameObject source;

	ColliderSphereHit sphereHit;
	UnitSpace.DamageType damageType;
	UnitSpace.SkillType skillType;


	//球碰撞效果
	void SphereHitEffect()
	{
		State state=sphereHit.LastUnit.GetComponent<State>();
		FireballRollMono mono = state.triggerCtrl.GetComponent<FireballRollMono>();
		if(!mono)
		{
			// Only one burn exists per unit; a second hit reuses it and BaseData restarts its
			// countdown.
			mono = state.triggerCtrl.gameObject.AddComponent<FireballRollMono>();
		}
		mono.BaseData(speller,source,delayTime,delayDamage,skillType);
		state.SkillDamage(speller,damage,damageType,skillType);
	}

	//基本数据
	public void BaseData(GameObject unit,GameObject skill,float data,float delay,float delayDam,UnitSpace.SkillType sType,UnitSpace.DamageType dType)
	{
		// BaseData must run before any hit, since it caches the ColliderSphereHit that
		// SphereHitEffect reads LastUnit from.
		sphereHit=GetComponent<ColliderSphereHit>();
		speller=unit;
		source=skill;
		damage=data;
		delayTime=delay;
		delayDamage=delayDam;
		skillType=sType;
		damageType=dType;
	}
}
