/*
 * Registers a removal event with the buff's BuffInfo. Its handler, RemoveStrongCrossbowsTrigger,
 * asks the target's StrongCrossbowsMono, if it is still there, to undo the crossbow loadout.
 */
using UnityEngine;

public class StrongCrossbowsBuff : MonoBehaviour {

	private void Start() {
		BuffInfo thisBuffInfo = GetComponent<BuffInfo>();
		thisBuffInfo.AddRemoveTargetEvent( "RemoveStrongCrossbows" );
	}
	
	private void RemoveStrongCrossbowsTrigger() {
		BuffInfo thisBuffInfo = GetComponent<BuffInfo>();
		State state = thisBuffInfo.target.GetComponent<State>();
		StrongCrossbowsMono monoCtrl = state.triggerCtrl.GetComponent<StrongCrossbowsMono>();
		if( monoCtrl ) {
			monoCtrl.RemoveEffect();
		}
	}
	
}
