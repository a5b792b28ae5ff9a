/*
 * Ties the WolfSpear effect to its defence buff: when the buff is removed from its target, the
 * target's WolfSpearMono is told to remove itself.
 */
using UnityEngine;

public class WolfSpearBuff : MonoBehaviour {
	void Start () {
		BuffInfo info = GetComponent<BuffInfo>();
		info.AddRemoveTargetEvent("RemoveWolfSpear");
	}
	
	void	RemoveWolfSpearTrigger(){
		BuffInfo info = GetComponent<BuffInfo>();
		State 	state = info.target.GetComponent<State>();
		WolfSpearMono 	play = state.triggerCtrl.GetComponent<WolfSpearMono>();
		if(play){
			play.RemoveEffect();
		}
	}
}
