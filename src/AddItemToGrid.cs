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
		State component = gameObject.GetComponent<State>();
		// An occupied slot is left unchanged, but saving, the UI refresh and self-removal still
		// run.
		if (!(itemOnGrid.skillInfos[gridId] != null))
		{
			item.transform.parent = itemOnGrid.transform;
			item.transform.localPosition = Vector3.zero;
			SkillInfo component2 = item.GetComponent<SkillInfo>();
			component2.gridId = gridId;
			if ((bool)component2 && (bool)component2.modelFit)
			{
				component2.modelFit.SetActive(false);
			}
			Skill.SKILL_ADD(gameObject, component2);
			// Only items with a use count take the stored time. A stored time of zero turns off a
			// held item's active object.
			if (component2.useTime > 0)
			{
				component2.useTime = useTime;
				if (component2.useTime == 0 && component2.isHoldItem)
				{
					component2.skillActive.SetActive(false);
				}
				component2.BorderUISet(2, useTime.ToString());
			}
			itemOnGrid.skillInfos[gridId] = component2;
		}
		if (isAutoSave)
		{
			SaveHero.SaveUnitItems(component, component.saveListId.ToString());
		}
		// Refreshes the item UI only when this unit is the one currently shown.
		if (component == Data.meshManage.meshState)
		{
			Data.meshManage.itemSlot.ItemUIUpdate();
		}
		Object.Destroy(this);
	}

	/// <summary>
	/// Leaves isAutoSave as previously set through IsAutoSave.
	/// </summary>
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
