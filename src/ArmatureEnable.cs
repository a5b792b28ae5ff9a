/*
 * Polls each frame until the State has an armature, then enables its Animator, replays the last
 * action and removes itself.
 */
using UnityEngine;
using UnitSpace;

public class ArmatureEnable : MonoBehaviour {

	State state;
	void Start () {
		state = GetComponent<State>();
	}
	
	void Update () {
		if (state.armature)
		{
			Animator animator = state.armature.GetComponent<Animator>();
			if (animator)
			{
				animator.enabled = true;
				if (state.animatorCtrl)
				{
					state.animatorCtrl.PlayerLastAction();
				}
			}
			Destroy(this);
		}
	}
}
