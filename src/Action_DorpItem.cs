/*
 * Copies this unit's drop settings onto a Death_DorpItem on the object referenced by
 * State.triggerCtrl, adding that component if it is missing, then removes itself, so it acts once
 * at start-up. Odds and the drop mode are always copied; other fields only when the chosen mode
 * uses them.
 */
using UnityEngine;
using UnitSpace;

public class Action_DorpItem : MonoBehaviour
{
	public DorpItem dorpItem;
	public string itemSure;
	public string[] itemList;
	public int[] priority;
	public string[] levelItems;
	public string[] valiantList;
	public int[] valiantPri;
	public string[] generalList;
	public int[] generalPri;
	public string[] ideaManList;
	public int[] ideaManPri;
	public string[] adviserList;
	public int[] adviserPri;
	
	public int odds = 15;
	public int level = 1;
	
    //掉东西；【执行】-【掉落物品】
	void Start()
	{
		State state = GetComponent<State>();
		Death_DorpItem money = state.triggerCtrl.GetComponent<Death_DorpItem>();
		if(!money)
		{
			money = state.triggerCtrl.gameObject.AddComponent<Death_DorpItem>();
		}
		money.odds = odds;
        money.dorpItem = dorpItem;
		// Each mode forwards just its own data, so fields for other modes on the target keep
		// whatever they already held.
		switch(dorpItem)
        {
            case DorpItem.ensure:
			money.itemSure = itemSure;
                break;
            case DorpItem.randomList:
			money.itemList = itemList;
			money.priority = priority;
                break;
            case DorpItem.levelList:
			money.level = level;
			money.levelItems = levelItems;
                break;
            case DorpItem.formCareer:
			money.valiantList = valiantList;
			money.generalList = generalList;
			money.ideaManList = ideaManList;
			money.adviserList = adviserList;
			
			money.valiantPri = valiantPri;
			money.generalPri = generalPri;
			money.ideaManPri = ideaManPri;
			money.adviserPri = adviserPri;
                break;
        }
        
		Destroy(this);
	}
}
