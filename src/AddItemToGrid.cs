/*
 * Places an item into one slot of an ItemOnGrid whose parent object carries the owning unit's
 * State. DataBase must run first to set the slot, the stored use count and the save flag. AddItem
 * then parents the item, registers its skill on the unit, restores the count, optionally saves,
 * refreshes the item UI for the displayed unit and destroys this component, so each instance
 * serves one placement.
 */
using UnityEngine;

public class AddItemToGrid : MonoBehaviour
{
	private ItemOnGrid itemOnGrid;

	private int gridId;

	private int useTime;

	private bool isAutoSave;

	private bool isBaseData;

	public bool IsAutoSave
	{
		set
		{
			isAutoSave = value;
		}
	}

	public void AddItem(GameObject item)
	{
		GameObject gameObject = itemOnGrid.transform.parent.gameObject;
		State state = gameObject.GetComponent<State>();
		// An occupied slot is left alone, but saving, UI refresh and self-destruction still run.
		if (!(itemOnGrid.skillInfos[gridId] != null))
		{
			item.transform.parent = itemOnGrid.transform;
			item.transform.localPosition = Vector3.zero;
			SkillInfo skillInfo = item.GetComponent<SkillInfo>();
			skillInfo.gridId = gridId;
			if (skillInfo && skillInfo.modelFit)
			{
				skillInfo.modelFit.SetActive(false);
			}
			Skill.SKILL_ADD(gameObject, skillInfo);
			if (skillInfo.useTime > 0)
			{
				skillInfo.useTime = useTime;
				// The count is replaced only when positive, and a stored time of 0 hides a held
				// item's active object.
				if (skillInfo.useTime == 0 && skillInfo.isHoldItem)
				{
					skillInfo.skillActive.SetActive(false);
				}
				skillInfo.BorderUISet(2, useTime.ToString());
			}
			itemOnGrid.skillInfos[gridId] = skillInfo;
		}
		if (isAutoSave)
		{
			SaveHero.SaveUnitItems(state, state.saveListId.ToString());
		}
		if (state == Data.meshManage.meshState)
		{
			Data.meshManage.itemSlot.ItemUIUpdate();
		}
		Object.Destroy(this);
	}

	public void DataBase(ItemOnGrid mono, int index, int time)
	{
		itemOnGrid = mono;
		gridId = index;
		useTime = time;
	}

	public void DataBase(ItemOnGrid mono, int index, int time, bool autoSave)
	{
		itemOnGrid = mono;
		gridId = index;
		useTime = time;
		isAutoSave = autoSave;
	}
}
