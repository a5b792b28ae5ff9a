using UnityEngine;

public class AddBoneToGrid : MonoBehaviour
{
	public GameObject unit;

	public void AddBone()
	{
		State component = unit.GetComponent<State>();
		SkillInfo component2 = GetComponent<SkillInfo>();
		// Below the required level the bone is not applied, but this component is still removed.
		if (component2.useLevel <= component.level)
		{
			component2.AddPropertyEffect(unit);
		}
		Object.Destroy(this);
	}
}
