/*
 * Applies one jump of a chained bolt: it draws a line from the FittingUnitsJump source to its
 * target. It then deals magic damage and a palsy stun to the target, using the speller, damage and
 * stun stored by ThunderSword.
 */
using UnityEngine;

public class ThunderSwordLine : MonoBehaviour
{
	Object lineBuff;
	float data;
	float stune;
	GameObject speller = null;
	public UnitSpace.DamageType damageType = UnitSpace.DamageType.magic;
	public UnitSpace.SkillType skillType = UnitSpace.SkillType.soul;

	public void ThunderSword(GameObject unit, float d, float s)
	{
		speller = unit;
		data = d;
		stune = s;
	}

	void JumpOnTweUnit()
	{
		// The prefab is loaded once and cached for later jumps.
		if (!lineBuff)
		{
			lineBuff = Resources.Load("model/lines/thunderSword");
		}
		FittingUnitsJump jump = GetComponent<FittingUnitsJump>();

		GameObject line = (GameObject)Instantiate(lineBuff);
		LineFollowTarget follow = line.GetComponent<LineFollowTarget>();
		follow.TwoUnitLine(jump.From, jump.To, 0.5f);
		State state = jump.To.GetComponent<State>();
		state.DamageTarget(speller, data, damageType);
		UnitBuff.StuneUnit(speller, jump.To.gameObject, "unitStunePalsy", stune);
	}
}
