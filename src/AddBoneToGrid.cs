/*
 * Applies this object's SkillInfo property effect to unit when its level reaches useLevel, then
 * removes this component.
 */
using UnityEngine;

public class AddBoneToGrid : MonoBehaviour
{
	public GameObject unit;

	public void AddBone()
	{
		State state = unit.GetComponent<State>();
		SkillInfo skillInfo = GetComponent<SkillInfo>();
		if (skillInfo.useLevel <= state.level)
		{
			skillInfo.AddPropertyEffect(unit);
		}
		Object.Destroy(this);
	}
}
