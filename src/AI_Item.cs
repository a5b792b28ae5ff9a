/*
 * Walks a character to an item's location, then either stores the item in the first free slot of
 * the character's item grid or drops it back onto the ground. FixedUpdate requests movement while
 * the character is beyond pick-up range of state.targetLoc. Once in range it clears the path, runs
 * SaveItemToGrid or DorpItemFromGrid according to the IsPickItem and IsDorpItem flags, and ends
 * the order with Stop. OnDisable clears both flags, so the next enable starts with no pending
 * action.
 */
using UnityEngine;
using UnitSpace;

public class AI_Item : MonoBehaviour
{
	private State state;
	private Transform character;

	private void Initialization ()
	{
		// The component sits on a child of the character, so the parent transform is the character
		// and holds its State.
		character = this.transform.parent;
		state = character.GetComponent<State> ();
	}
	void OnEnable ()
	{
		// State is looked up on the first enable only; later enables reuse it.
		if (!state)
			Initialization ();
	}
	void OnDisable ()
	{
		state.IsPickItem = false;
		state.IsDorpItem = false;
	}
	void FixedUpdate ()
	{
		// While out of range, movement is requested every tick, and the order is dropped with Stop
		// when MoveSupport returns false.
		if (Vector3.Distance (state.targetLoc, character.position) > Data.YardToRange (Data.PUCK_UP_RANGE)) {
			if (!state.monoCtrl.MoveSupport (this.GetType ().Name, false)) {
				if (state.IsDorpItem)
					Data.meshManage.UITextInfo (character.gameObject, "UIText", "info22");
				state.monoCtrl.Stop ();
			}
		} else {
			if (state.IsMove)
				state.IsMove = false;
			Unit.ResetAgentPath (character);

			if (state.IsDorpItem) {
				if (state.triggerCtrl.dorpOutItem.Length > 0) {
					// itemManager and itemManaged are set before the drop event runs, and the drop
					// happens only if itemManaged is still set afterwards, so the event can cancel
					// it by clearing that field.
					state.triggerCtrl.itemManager = state.gameObject;
					state.triggerCtrl.itemManaged = state.target;
					state.triggerCtrl.TriggerMethod (state.triggerCtrl.dorpOutItem);
					if (state.triggerCtrl.itemManaged)
						DorpItemFromGrid (state.target, state.targetLoc);
				} else {
					DorpItemFromGrid (state.target, state.targetLoc);
				}
			} else if (state.IsPickItem) {
				if (state.IsPickItem) {
					SaveItemToGrid (state.target);
				}
			}
			state.monoCtrl.Stop ();
		}
	}
	public void SaveItemToGrid (GameObject item)
	{
		if (Data.clickPoint)
			Destroy (Data.clickPoint);
		int skillLength = state.itemOnGrid.skillInfos.Length;
		// The first null slot is used, and gridId records its index so DorpItemFromGrid can clear
		// the same slot later; with no null slot the loop ends and the full-grid tip is shown.
		for (int i = 0; i < skillLength; i++) {
			if (state.itemOnGrid.skillInfos [i] == null) {
				SkillInfo info = item.GetComponent<SkillInfo> ();
				state.itemOnGrid.skillInfos [i] = info;
				info.gridId = i;
				if (info && info.modelFit)
					info.modelFit.SetActive (false);
				item.transform.parent = state.itemOnGrid.transform;
				item.transform.localPosition = Vector3.zero;
				Skill.SKILL_ADD (character.gameObject, info);
				if (state.triggerCtrl.pickUpItem.Length > 0) {
					state.triggerCtrl.itemManager = state.gameObject;
					state.triggerCtrl.itemManaged = state.target;
					state.triggerCtrl.TriggerMethod (state.triggerCtrl.pickUpItem);
				}
				TriggerCtrl tirgger = item.GetComponent<TriggerCtrl> ();
				if (tirgger && tirgger.pickUpItem.Length > 0)
					tirgger.TriggerMethod (tirgger.pickUpItem);
				if (state.ctrlType == CtrlType.player)
					Skill.ITEM_SAVE_DATA (state);
				return;
			}
		}
		Data.meshManage.UITextInfo (Data.LoadUIText ("itemTips", "itemFull"));
	}
	public void DorpItemFromGrid (GameObject item, Vector3 loc)
	{
		SkillInfo info = item.GetComponent<SkillInfo> ();
		Skill.SKILL_REMOVE (character.gameObject, info);
		item.transform.parent = null;
		item.transform.position = loc;
		item.transform.rotation = Quaternion.identity;
		if (info && info.modelFit)
			info.modelFit.SetActive (true);
		state.itemOnGrid.skillInfos [info.gridId] = null;
		if (state.ctrlType == CtrlType.player) {
			SaveHero.SaveUnitItems (state, state.saveListId.ToString ());
			if (state.itemSlot)
				Data.meshManage.itemSlot.ItemUIUpdate ();
		}
	}
}
