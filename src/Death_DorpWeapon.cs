/*
 * On death, this may spawn one weapon at this object's own position. The roll and the "unknow"
 * fallback work as in the item drop. The name comes from a fixed string, a uniform pick from
 * weaponList, or a random weapon type the killer uses. The setters let other code configure the
 * drop before death.
 */
using UnityEngine;
using System;
using UnitSpace;

[RequireComponent (typeof(TriggerCtrl))]
public class Death_DorpWeapon : MonoBehaviour {

	public DorpWeapon dorpWeapon;
	public string weaponSure;
	public string[] weaponList;

	public int odds = 15;
	public int level = 1;

	
	void Start () {
		TriggerCtrl trigger = GetComponent<TriggerCtrl>(); 
		trigger.AddEventString(ref trigger.deathEvent, "DorpWeapon");
	}

	void DorpWeaponTrigger () { //生成装备&&权重 

		// The drop proceeds on rolls 0 through odds out of 0 to 98.
		if (UnityEngine.Random.Range(0,99) > odds)
			return;

		string weaponName = "unknow";

		switch (dorpWeapon) {
		case DorpWeapon.ensure :
			weaponName = weaponSure;
			break;
		case DorpWeapon.randomList :
			if (weaponList.Length > 0) {
				int priority = UnityEngine.Random.Range(0,weaponList.Length);
				weaponName = weaponList[priority];
			}
			break;
		case DorpWeapon.formLevel :
			// Both weapon-type modes need the dead unit's killer; without one the name stays
			// "unknow".
			State state = transform.parent.GetComponent<State>();
			if (state.killer) {
				State playerState = state.killer.GetComponent<State>();
				if (playerState.weaponUse.Length > 0) {
					int priority = UnityEngine.Random.Range(0,playerState.weaponUse.Length);
					// Enum.Parse throws if the weaponUse string names no WeaponType.
					WeaponType wType = (WeaponType)(int)Enum.Parse(typeof(WeaponType), playerState.weaponUse[priority]);
					// This mode sizes the weapon by the dead unit's level.
					weaponName = Skill.WEAPON_NAME (wType, state.level);
				}
			}
			break;
		case DorpWeapon.formCareer :
			state = transform.parent.GetComponent<State>();
			if (state.killer) {
				State playerState = state.killer.GetComponent<State>();
				if (playerState.weaponUse.Length > 0) {
					int priority = UnityEngine.Random.Range(0,playerState.weaponUse.Length);
					WeaponType wType = (WeaponType)(int)Enum.Parse(typeof(WeaponType), playerState.weaponUse[priority]);
					// This mode uses this component's level field instead, which can be set
					// through Level.
					weaponName = Skill.WEAPON_NAME (wType, level);
				}
			}
			break;			
		}

		GameObject weapon = Skill.WEAPON_CREATE(weaponName,transform.position);
		TriggerCtrl responer = GetComponent<TriggerCtrl>();
		if (responer && responer.createSkill.Length > 0) {
			responer.weaponManaged = weapon;
			responer.TriggerMethod(responer.createSkill);
		}
	}

	public int Odds {
		set {
			odds = value;
		}
	}

	public DorpWeapon DorpWeapon {
		set {
			dorpWeapon = value;
		}
	}

	public string WeaponSure {
		set {
			weaponSure = value;
		}
	}

	public string[] WeaponList {
		set {
			weaponList = value;
		}
	}

	public int Level {
		set {
			level = value;
		}
	}
}
