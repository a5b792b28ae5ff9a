/*
 * Places a weapon into a WeaponOnGrid slot set by DataBase, registering it through
 * Skill.WEAPON_ONGRID with the unit's State. A stored use count replaces only a positive one, and
 * the component destroys itself after one call.
 */
using UnityEngine;

public class AddWeaponToGrid : MonoBehaviour
{
	private WeaponOnGrid weaponOnGrid;

	private int gridId;

	private int useTime;

	private bool isAutoSave;

	public bool IsAutoSave
	{
		set
		{
			isAutoSave = value;
		}
	}

	public void AddWeapon(GameObject weapon)
	{
		GameObject gameObject = weaponOnGrid.transform.parent.gameObject;
		State state = gameObject.GetComponent<State>();
		if (!(weaponOnGrid.skillInfos[gridId] != null))
		{
			weapon.transform.parent = weaponOnGrid.transform;
			weapon.transform.localPosition = Vector3.zero;
			SkillInfo skillInfo = weapon.GetComponent<SkillInfo>();
			skillInfo.gridId = gridId;
			if (skillInfo && skillInfo.modelFit)
			{
				skillInfo.modelFit.SetActive(false);
			}
			Skill.WEAPON_ONGRID(state, skillInfo);
			if (skillInfo.useTime > 0)
			{
				skillInfo.useTime = useTime;
			}
			weaponOnGrid.skillInfos[gridId] = skillInfo;
		}
		// The slot UI refreshes only with auto-save on, and here only IsAutoSave sets that flag.
		if (isAutoSave)
		{
			if (state == Data.meshManage.meshState)
			{
				Data.meshManage.weaponSlot.WeaponUIUpdate();
			}
			SaveHero.SaveUnitWeapon(state, state.saveListId.ToString());
		}
		Object.Destroy(this);
	}

	public void DataBase(WeaponOnGrid mono, int index, int time)
	{
		weaponOnGrid = mono;
		gridId = index;
		useTime = time;
	}
}
