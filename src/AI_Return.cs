/*
 * Sends the unit back to its return location: enabling sets IsReturn, copies returnLoc into
 * targetLoc and requests movement once, and disabling clears IsReturn.
 */
using UnityEngine;
using UnitSpace;

public class AI_Return : MonoBehaviour
{
	private State state;
	private Transform character;

	private void Initialization ()
	{
		character = this.transform.parent;
		state = character.GetComponent<State> ();
	}
	void OnEnable ()
	{
		if (!state)
			Initialization ();
		state.IsReturn = true;
		state.targetLoc = state.returnLoc;
		state.monoCtrl.MoveSupport (this.GetType ().Name, false);
	}
	void OnDisable ()
	{
		state.IsReturn = false;
	}
}
