/*
 * Damage carrier parented to a FireDash missile. BaseData stores the caster, damage and types and
 * caches the ColliderSphereHit on the same object. SphereHitEffect then damages that component's
 * LastUnit with them.
 */
using UnityEngine;

public class FireDashUnit : MonoBehaviour {

	private float data;
	private GameObject speller;
	private ColliderSphereHit mono;
	private UnitSpace.DamageType damageType;
	private UnitSpace.SkillType skillType;

	/// <summary>
	/// 火焰冲刺命中效果
	/// </summary>
	private void SphereHitEffect()
	{
		// Needs BaseData to have run first, since mono is cached there.
		State state = mono.LastUnit.GetComponent<State>();
		state.SkillDamage(speller, data,damageType, skillType);
	}

	/// <summary>
	/// 基本数据赋值
	/// </summary>
	/// <param name="unit">施法单位</param>
	/// <param name="damage">伤害值</param>
	/// <param name="sType">技能类型</param>
	/// <param name="dType">伤害类型</param>
	public void BaseData(GameObject unit, float damage, UnitSpace.SkillType sType, UnitSpace.DamageType dType)
	{
		speller = unit;
		data = damage;
		skillType = sType;
		damageType = dType;
		mono = GetComponent<ColliderSphereHit>();
	}	
	
}
