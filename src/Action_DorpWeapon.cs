/*
 * Copies weapon-drop settings onto a Death_DorpWeapon on the trigger controller, adding it if
 * missing, then removes itself. Odds and mode always go across; the weapon name, the list or the
 * level go only for the mode that uses it.
 */
using UnityEngine;
using UnitSpace;

public class Action_DorpWeapon : MonoBehaviour
{
    public DorpWeapon dorpWeapon;
    public int odds = 15;
	public int level = 1;
	public int minLevel = 1;
	public int maxLevel = 1;
	public string weaponSure;
	public string[] weaponList;

    //掉武器；【执行】-【掉落武器】
	void Start()
	{
		State state = GetComponent<State>();
		Death_DorpWeapon money = state.triggerCtrl.GetComponent<Death_DorpWeapon>();
		if(!money)
		{
			money = state.triggerCtrl.gameObject.AddComponent<Death_DorpWeapon>();
		}
		money.Odds = odds;
        money.DorpWeapon = dorpWeapon;
		switch(dorpWeapon)
        {
            case DorpWeapon.ensure:
			money.WeaponSure = weaponSure;
                break;
            case DorpWeapon.randomList:
			money.WeaponList = weaponList;
                break;
            case DorpWeapon.formCareer:
			money.Level = level;
                break;
        }
        
		Destroy(this);
	}
}
