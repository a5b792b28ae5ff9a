/*
 * Rebuilds a weapon grid from saved parallel arrays in the same way as the item grid, but loads
 * prefabs from weaponType/. The argument order puts time and parms before list and adds.
 */
using System;
using UnityEngine;
using UnitSpace;
public class WeaponOnGrid : MonoBehaviour {

	public int clickId;
	public SkillInfo[] skillInfos;

    public void WeaponSkillInfos(int grid,int[] time ,int[] parms,string[] list,string[] adds) {

        skillInfos = new SkillInfo[grid];
		for (int i = 0; i < list.Length; i++) {
            if (list[i] == "null") continue;
            UnityEngine.Object temp = Resources.Load("weaponType/" + list[i]);
			if (!temp)continue;
			GameObject prefab = (GameObject)Instantiate(temp);
			prefab.name = list [i];
			SkillInfo si = prefab.GetComponent<SkillInfo>();
			si.parms = parms[i];
            // An adds string of four characters or fewer is ignored, leaving the prefab's own
            // value.
            if (adds[i].Length > 4) {
                si.adds = adds[i];
            }
            AddWeaponToGrid awg = prefab.AddComponent<AddWeaponToGrid>();
			awg.DataBase(this,i,time[i]);
		}
    }
}
