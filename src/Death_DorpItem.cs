/*
 * On the owner's death, this may spawn one item at the parent's position. Start adds "DorpItem" to
 * the TriggerCtrl deathEvent. DorpItemTrigger rolls against odds, picks a name according to the
 * dorpItem mode, creates the item, and then passes it to the TriggerCtrl's createSkill if any are
 * set.
 */
using UnityEngine;
using System;
using UnitSpace;

[RequireComponent (typeof(TriggerCtrl))]
public class Death_DorpItem : MonoBehaviour { //死亡时掉落Item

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

	void Start () {
		TriggerCtrl trigger = GetComponent<TriggerCtrl>(); 
		trigger.AddEventString(ref trigger.deathEvent, "DorpItem");
	}

	void DorpItemTrigger () {

		// Range(0,99) yields 0 to 98, so the drop goes ahead on rolls 0 through odds: with odds 15
		// that is 16 of 99 rolls.
		if (UnityEngine.Random.Range(0,99) > odds)
			return;

		// The name stays "unknow" if no case sets it or itemList is empty, and it is still passed
		// to ITEM_CREATE.
		string itemName = "unknow";

		switch (dorpItem) {
		case DorpItem.ensure :
			itemName = itemSure;
			break;
		case DorpItem.randomList :
			if (itemList.Length > 0) {
				// this.priority is the weight array field; the local int of the same name shadows
				// it and holds the chosen index into itemList.
				int priority = Data.IntPriority(this.priority);
				itemName = itemList[priority];
			}
			break;
		case DorpItem.levelList :
			itemName = levelItems[UnityEngine.Random.Range(0,levelItems.Length)];
			break;
		case DorpItem.formCareer :
			// The list is chosen by the local player's career, not the killer's.
			State localState = Data.localPlayer.GetComponent<State>();
			switch (localState.soulCore.career) {
			case Career.valiant :
				int priority = Data.IntPriority(valiantPri);
				itemName = valiantList[priority];
				break;
			case Career.general :
				priority = Data.IntPriority(generalPri);
				itemName = generalList[priority];
				break;
			case Career.ideaMan :
				priority = Data.IntPriority(ideaManPri);
				itemName = ideaManList[priority];
				break;
			case Career.adviser :
				priority = Data.IntPriority(adviserPri);
				itemName = adviserList[priority];
				break;
			}
			break;
		}
		
		GameObject item = Skill.ITEM_CREATE(itemName,transform.parent.position); //生成物体
		TriggerCtrl responer = GetComponent<TriggerCtrl>();
		if (responer && responer.createSkill.Length > 0) {
			// itemManaged is set before TriggerMethod so the new item is already stored when
			// createSkill runs.
			responer.itemManaged = item;
			responer.TriggerMethod(responer.createSkill);
		}
	}

}
