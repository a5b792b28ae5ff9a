/*
 * Handles an item arriving in a unit's item grid, either by purchase or by pickup. Start registers
 * BuyOnShop and PickUpOnTerrain on this object's TriggerCtrl, and the matching Trigger methods
 * handle each case. Both stack uses onto a slot that already holds an item of the same name;
 * purchases fall back to the first empty slot. Bought use counts are also written to the
 * PlayerPrefsA int array keyed "useTime" plus the buyer's saveListId.
 */
using UnityEngine;
using UnitSpace;
public class ItemOverlay : MonoBehaviour {
	void Start () {
		TriggerCtrl itemOverlay = GetComponent<TriggerCtrl>();
		if (!itemOverlay) {
			itemOverlay = this.gameObject.AddComponent<TriggerCtrl>();
		}
		itemOverlay.AddEventString(ref itemOverlay.buyGoods,"BuyOnShop");
		itemOverlay.AddEventString(ref itemOverlay.pickUpItem, "PickUpOnTerrain");
	}
	void BuyOnShopTrigger(){
		TriggerCtrl sellGoods =  GetComponent<TriggerCtrl>();

		State buyerState = sellGoods.buyer.GetComponent<State>();
		string itemName = gameObject.name;
		// Stacking compares object names only, so a bought item merges with a held item of the
		// same name whatever its level, and the first match wins.
		for (int j = 0; j < buyerState.itemOnGrid.skillInfos.Length; j++) {
			if (buyerState.itemOnGrid.skillInfos [j]&&buyerState.itemOnGrid.skillInfos [j].gameObject.name == itemName) {
				SkillInfo skillInfo = buyerState.itemOnGrid.skillInfos [j];
				skillInfo.useTime += GetComponent<SkillInfo> ().useTime;
				if (!skillInfo.skillActive.activeSelf) {
					skillInfo.skillActive.SetActive(true);
				}
				skillInfo.BorderUISet(2, skillInfo.useTime.ToString());
                string saveName = buyerState.saveListId.ToString();
				int[] useTimeTemp = PlayerPrefsA.GetIntArray ("useTime" + saveName);
				useTimeTemp [skillInfo.gridId] = skillInfo.useTime;
				PlayerPrefsA.SetIntArray ("useTime" + saveName, useTimeTemp);
                // Only player-controlled buyers get a full item save here.
                if(buyerState.ctrlType == CtrlType.player)SaveHero.SaveUnitItems(buyerState, buyerState.saveListId.ToString());
				return;
			}
		}
		// Reached only when no slot holds the item. If every slot is also occupied, the purchase
		// does nothing.
		for (int j = 0; j < buyerState.itemOnGrid.skillInfos.Length; j++) {
			if (!buyerState.itemOnGrid.skillInfos [j]) {
				SellShop sellShop =	sellGoods.buyedGoods.transform.parent.GetComponent<SellShop>();
				GameObject buyItem = (GameObject)Instantiate (Resources.Load(sellShop.fileName + "/"+sellGoods.buyedGoods.name));
				buyItem.name = sellGoods.buyedGoods.name;
				int[] useTimeTemp = PlayerPrefsA.GetIntArray ("useTime" + buyerState.saveListId.ToString ());
				useTimeTemp [j] = buyItem.GetComponent<SkillInfo> ().useTime;
				PlayerPrefsA.SetIntArray ("useTime" + buyerState.saveListId.ToString (), useTimeTemp);
				AddItemToGrid aig = buyItem.AddComponent<AddItemToGrid> ();
				aig.DataBase (buyerState.itemOnGrid, j,useTimeTemp[j]);
				return;
			}
		}
	}
	void PickUpOnTerrainTrigger() {
		string itemName = gameObject.name;
		SkillInfo pickingInfo = GetComponent<SkillInfo>();
		TriggerCtrl terrainItem = GetComponent<TriggerCtrl>();
		State itemManager = terrainItem.itemManager.GetComponent<State>();
		for (int i = 0; i < itemManager.itemOnGrid.skillInfos.Length; i++) {
			// A pickup must match both the name and parms. The loop does not stop at a match, so
			// every matching slot is processed.
			if (itemManager.itemOnGrid.skillInfos [i]&&itemManager.itemOnGrid.skillInfos [i].gameObject.name == itemName && itemManager.itemOnGrid.skillInfos[i].parms == pickingInfo.parms) {
				itemManager.itemOnGrid.skillInfos[i].useTime += pickingInfo.useTime;
                if (!itemManager.itemOnGrid.skillInfos[i].skillActive.activeSelf) {
                    itemManager.itemOnGrid.skillInfos[i].skillActive.SetActive(true);
                }
                // Stacks are capped at overTime. Holding 8 and picking up 5 with overTime 10 gives
                // 13, so the slot keeps 10 and the ground item stays with 3. Without overflow, the
                // ground item is given AutoDestroyTime.
                if (itemManager.itemOnGrid.skillInfos[i].useTime > pickingInfo.overTime) {
                    pickingInfo.useTime = itemManager.itemOnGrid.skillInfos[i].useTime - pickingInfo.overTime;
                    pickingInfo.BorderUISet(2, pickingInfo.useTime.ToString());
                    itemManager.itemOnGrid.skillInfos[i].useTime = pickingInfo.overTime;
                    Data.meshManage.UITextInfo(Data.LoadUIText("treasureUI", "overIsLimit"));
                }else {
                    this.gameObject.AddComponent<AutoDestroyTime>();
				}
                terrainItem.itemManaged = null;
                itemManager.itemOnGrid.skillInfos[i].BorderUISet(2, itemManager.itemOnGrid.skillInfos[i].useTime.ToString());
			}
		}
		if (Data.clickPoint) {
			Destroy (Data.clickPoint);
		}
	}
}
