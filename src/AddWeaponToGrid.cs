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
		State component = gameObject.GetComponent<State>();
		// An occupied slot is left unchanged.
		if (!(weaponOnGrid.skillInfos[gridId] != null))
		{
			weapon.transform.parent = weaponOnGrid.transform;
			weapon.transform.localPosition = Vector3.zero;
			SkillInfo component2 = weapon.GetComponent<SkillInfo>();
			component2.gridId = gridId;
			if ((bool)component2 && (bool)component2.modelFit)
			{
				component2.modelFit.SetActive(false);
			}
			Skill.WEAPON_ONGRID(component, component2);
			// The stored time replaces the use count only for weapons that already have one.
			if (component2.useTime > 0)
			{
				component2.useTime = useTime;
			}
			weaponOnGrid.skillInfos[gridId] = component2;
		}
		// Unlike items, the weapon UI is refreshed only when autosave is on.
		if (isAutoSave)
		{
			if (component == Data.meshManage.meshState)
			{
				Data.meshManage.weaponSlot.WeaponUIUpdate();
			}
			SaveHero.SaveUnitWeapon(component, component.saveListId.ToString());
		}
		Object.Destroy(this);
	}

	/// <summary>
	/// No autosave overload here, so set IsAutoSave before calling AddWeapon.
	/// </summary>
	public void DataBase(WeaponOnGrid mono, int index, int time)
	{
		weaponOnGrid = mono;
		gridId = index;
		useTime = time;
	}
}
