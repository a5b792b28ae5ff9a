/*
 * Damages the unit that the ColliderSphereJumpFrame on this object targets, raising the damage by
 * the rate on every call of JumpFrameEffect. BaseData must run first.
 */
using UnityEngine;
using UnitSpace;

public class AutoMissileJump : MonoBehaviour {
	private GameObject speller;
	private float damage,rate;
	private SkillType skillType;
	private DamageType damageType;
	//帧处理阶段
	void JumpFrameEffect(){
		// The increase compounds per call: damage 100 with rate 0.25 hits for 125, then 156.25.
		damage*=1.0f+rate;
		//区域处理
		ColliderSphereJumpFrame frame = GetComponent<ColliderSphereJumpFrame> ();
		
		State state=frame.ToUnit.GetComponent<State> ();
		
		state.SkillDamage (speller, damage, damageType, skillType);
	}
	//发射结束
	void JumpFrameOver(){
	}
	//BaseData
	public void BaseData(GameObject source,float data,float rData)
	{
		SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo> ();
		damageType = source.GetComponent<SpellTarget> ().damageType;
		skillType = skillInfo.skillType;
		speller = skillInfo.owner;

		damage = data;
		// rData is a percentage, so 25 becomes 0.25.
		rate = rData*0.01f;
		
		
	}
}
