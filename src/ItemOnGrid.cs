/*
 * Rebuilds an item grid from saved parallel arrays, instantiating each listed prefab from
 * itemType/ and passing its slot index and saved time to AddItemToGrid.
 */
using System;
using UnityEngine;
using UnitSpace;
public class ItemOnGrid : MonoBehaviour {
    
    public int clickId;
    public SkillInfo[] skillInfos;

    public void ItemSkillInfos(int itemGrid, string[] itemList, int[] itemLevel,int[] itemTime,string[] itemAdds) {
        skillInfos = new SkillInfo[itemGrid];
        for (int i = 0; i < itemList.Length; i++) {
            // A "null" entry or a missing prefab leaves that slot empty. itemLevel, itemTime and
            // itemAdds must be at least as long as itemList.
            if (itemList[i]== "null") continue;
            UnityEngine.Object temp = Resources.Load("itemType/" + itemList[i]);
            if (!temp)continue;
            GameObject prefab = (GameObject)Instantiate(temp);
			prefab.name = itemList [i];
            SkillInfo si = prefab.GetComponent<SkillInfo>();
            si.parms = itemLevel[i];
            if(itemAdds[i].Length >4){
                si.adds = itemAdds[i];
            }
            AddItemToGrid aig = prefab.AddComponent<AddItemToGrid>();
            aig.DataBase(this,i,itemTime[i]);
        }
    }
}
