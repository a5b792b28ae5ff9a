/*
 * Rides on the jump frame and damages each unit it jumps to, raising the damage on every jump.
 */
using UnityEngine;
using UnitSpace;
using System.Xml.Serialization;

public class OrderBallUnit : MonoBehaviour
{
	private GameObject speller;
	private float damage;
	private float rate;
	
	private SkillType skillType;
	private DamageType damageType;
	
	private void JumpFrameEffect()
	{
		// Growth compounds: damage 20 at rate 30 gives 26, then 33.8, then 43.94.
		damage *= 1.0f + rate; 		
		ColliderSphereJumpFrame jmpFrame = GetComponent<ColliderSphereJumpFrame>();
		jmpFrame.ToUnit.GetComponent<State>().SkillDamage(speller, damage, damageType, skillType);
	}
	
	private void JumpFrameOver()
	{
		
	}
	
	public void BaseData(GameObject source, float data, float rData)
	{
		SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
		damageType = source.GetComponent<SpellTarget>().damageType;
		skillType = skillInfo.skillType;
		speller = skillInfo.owner;
		damage = data;
		// rate arrives as a percentage and is stored as a fraction.
		rate = rData * 0.01f;
	}		
}
