using UnityEngine;

[RequireComponent (typeof(TriggerCtrl))]

public class Death_SpawnItems : MonoBehaviour {

	public int minCount;
	public int[] itemList;
	public int odds = 15;
	public int maxCount = 1;

	void Start () {
		TriggerCtrl trigger = GetComponent<TriggerCtrl>(); 
		trigger.AddEventString(ref trigger.deathEvent, "SpawnItem");
	}

	void SpawnItemTrigger () { //True时生成随机物体
		if (UnityEngine.Random.Range(0,99) > odds)
			return;

		if (maxCount < 1) return; //生成概率过低失效

		// The int Range excludes its max, so counts run from minCount to maxCount; maxCount 1
		// gives Range(min,2).
		int count = UnityEngine.Random.Range(minCount,maxCount+1); //整形边界问题，不包含Max
		int[] items = Data.RandomInt (count, itemList);
		// One drop point per item; items and points must both have count entries.
		Vector3[] points = Data.ItemDorpPoint (count, transform.position);
		for (int j = 0; j < items.Length; j++) {
			Skill.ITEM_CREATE(items[j],points[j]); //生产物体
		}
	}
}
