/*
 * Walks a character to a part and stores it in the first empty slot of its parts grid. While out
 * of pick-up range it requests movement each tick and stops if that fails. In range it runs any
 * pickUpPart trigger and saves the part unless the trigger cleared partManaged.
 */
using UnityEngine;
using UnitSpace;

public class AI_Part : MonoBehaviour
{
	private State state;
	private Transform character;

	void Initialization ()
	{
		character = this.transform.parent;
		state = character.GetComponent<State> ();
	}
	void OnEnable ()
	{
		if (!state)
			Initialization ();
	}
	void OnDisable ()
	{
		state.IsPickPart = false;
	}
	void FixedUpdate ()
	{
		if (Vector3.Distance (state.targetLoc, character.position) > Data.YardToRange (Data.PUCK_UP_RANGE)) {
			if (!state.monoCtrl.MoveSupport (this.GetType ().Name, false)) {
				state.monoCtrl.Stop ();
			}
		} else {
			if (state.IsPickPart) {
				if (state.triggerCtrl && state.triggerCtrl.pickUpPart.Length > 0) {
					state.triggerCtrl.partManager = state.gameObject;
					// Both fields are set before the event so it can read them; clearing
					// partManaged cancels the save.
					state.triggerCtrl.partManaged = state.target;
					state.triggerCtrl.TriggerMethod (state.triggerCtrl.pickUpPart);
					if (state.triggerCtrl.partManaged)
						SavePartOnGrid (state.target);
				} else {
					SavePartOnGrid (state.target);
				}
			}
			// The order ends after one pick-up attempt, as AI_Item's does.
			state.monoCtrl.Stop ();
		}
	}
	public void SavePartOnGrid (GameObject part)
	{
		if (Data.clickPoint)
			Destroy (Data.clickPoint);
		// If every slot is filled, the loop ends and a tip is shown, and the part is left
		// unchanged.
		for (int i = 0; i < state.partsOnGrid.partsList.Length; i++) {
			if (state.partsOnGrid.partsList [i] == null) {
				state.partsOnGrid.partsList [i] = part;
				// The part's look on the ground (SkillInfo.modelFit) is destroyed after saving.
				GameObject equipModel = part.GetComponent<SkillInfo> ().modelFit;
				part.transform.parent = state.partsOnGrid.transform;
				part.transform.localPosition = Vector3.zero;
				if (state.ctrlType == CtrlType.player)
					SaveHero.SavePlayerParts (state, state.saveListId.ToString ());
				Destroy (equipModel);

				return;
			}
		}
		Data.meshManage.UITextInfo (Data.LoadUIText ("partTips", "info7"));
	}
}
