/*
 * After DataBase sets the SkillOnGrid and slot, AddSkill parents the skill there, registers it on
 * the grid's parent object, records it in the slot and destroys this component.
 */
using UnityEngine;

public class AddSkillToGrid : MonoBehaviour
{
	private SkillOnGrid skillOnGrid;

	private int gridId;

	public void AddSkill(GameObject skill)
	{
		skill.transform.parent = skillOnGrid.transform;
		skill.transform.localPosition = Vector3.zero;
		GameObject gameObject = skillOnGrid.transform.parent.gameObject;
		SkillInfo skillInfo = skill.GetComponent<SkillInfo>();
		skillInfo.gridId = gridId;
		if (skillInfo && skillInfo.modelFit)
		{
			skillInfo.modelFit.SetActive(false);
		}
		Skill.SKILL_ADD(gameObject, skillInfo);
		skillOnGrid.skillInfos[gridId] = skillInfo;
		Object.Destroy(this);
	}

	public void DataBase(SkillOnGrid mono, int index)
	{
		skillOnGrid = mono;
		gridId = index;
	}
}
