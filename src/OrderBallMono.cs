/*
 * Per-caster state for one ball. BaseData copies the damage, bounce rate and targeting from the
 * casting skill. OrderBallEffect, run directly or through the missile callback, hits the first
 * target and builds the jump frame for the rest.
 */
using UnityEngine;
using UnitSpace;
using System.Xml.Serialization;

public class OrderBallMono : MonoBehaviour
{
	private int time;	
	
	private GameObject speller;
	private GameObject target;
	private GameObject curSource;
	private float damage;
	private float rate;
	
	private SkillType skillType;
	private DamageType damageType;
	
	public void OrderBallMissle()
	{
		OrderBallEffect();
	}
	
	public void OrderBallEffect()
	{
		// The effect sits at the target's chest point, and the jump collider is placed at it and
		// parented to it.
		GameObject jmp = Skill.EffectUnitPoint( target, "OrderBall", "chest" );
		SpellTarget st = curSource.GetComponent<SpellTarget>();
		GameObject collJmp = (GameObject)Instantiate( Resources.Load("BuffCollider/colliderSphereJumpFrame") );				
		collJmp.transform.position = jmp.transform.position;				
		collJmp.transform.parent = jmp.transform;
		ColliderSphereFit colliderFit = collJmp.GetComponent<ColliderSphereFit>();
		colliderFit.BaseData( speller, 225, st );
		
		ColliderSphereJumpFrame jmpFrame = collJmp.GetComponent<ColliderSphereJumpFrame>();
		// time is the count from OrderBall's timeList, which is 3 at every level.
		jmpFrame.BaseData( target, jmp, time, 6.0f );
		OrderBallUnit orderBallUnit = collJmp.AddComponent<OrderBallUnit>();
		orderBallUnit.BaseData( curSource, damage, rate );
		
		collJmp.transform.parent = jmp.GetComponent<Effect>().OnBecame;
		
		// The first target takes the unmultiplied damage; growth only starts in OrderBallUnit.
		target.GetComponent<State>().SkillDamage(speller, damage, damageType, skillType);		
	}
	
	public void BaseData(GameObject source, int count, float data, float rData)
	{
		SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
		damageType = source.GetComponent<SpellTarget>().damageType;
		skillType = skillInfo.skillType;
		curSource = source;
		speller = skillInfo.owner;
		target = skillInfo.spellTarget;
		time = count;
		damage = data;
		rate = rData;
	}
}
