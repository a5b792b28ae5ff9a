/*
 * Counts down the uses of a consumable item. Start shows the remaining uses in border slot 2 and
 * registers ItemBeConsume on the TriggerCtrl's spellToItem event. ItemBeConsumeTrigger then spends
 * one use per call and saves the owner's items each time.
 */
using System;
using UnityEngine;
using UnitSpace;
public class ItemConsume : MonoBehaviour {
    SkillInfo skillInfo;
    void Start () {
        skillInfo = GetComponent<SkillInfo>();
        skillInfo.BorderUISet(2, skillInfo.useTime.ToString());
        skillInfo.BorderOnSet(2,0);
        TriggerCtrl itemConsume = GetComponent<TriggerCtrl>();
        if (!itemConsume) {
            itemConsume = this.gameObject.AddComponent<TriggerCtrl>();
        }
        itemConsume.AddEventString(ref itemConsume.spellToItem, "ItemBeConsume");
    }
    void ItemBeConsumeTrigger() {
        if (skillInfo.useTime > 0) {
            State unitState = skillInfo.owner.GetComponent<State>();
            skillInfo.useTime--;
            skillInfo.BorderUISet(2, skillInfo.useTime.ToString());
            // When the last use is spent (for example 1 → 0), an item that isn't held is removed
            // from its owner and its grid slot, and its object gets a 0.2-second AutoDestroyTime.
            // A held item only hides its skillActive object.
            if (skillInfo.useTime == 0) {
                if (!skillInfo.isHoldItem) {
                    Skill.SKILL_REMOVE(skillInfo.owner, skillInfo);
                    unitState.itemOnGrid.skillInfos[skillInfo.gridId] = null;
                    AutoDestroyTime autoDestroyTime = this.gameObject.AddComponent<AutoDestroyTime>();
					autoDestroyTime.deleteTime = 0.2f;
                    if (unitState.itemSlot){
						Data.meshManage.itemSlot.ItemUIUpdate ();
					}
                } else {
                    skillInfo.skillActive.SetActive(false);
                }
            }
            SaveHero.SaveUnitItems(unitState, unitState.saveListId.ToString());
        } else {
			// With no uses left, only this component is removed.
			UnityEngine.Object.Destroy(this);
        }
    }
}
