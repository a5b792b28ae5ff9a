/*
 * Ties the fireball burn buff to its removal. Start registers a remove event with BuffInfo.
 * RemoveFireballRollTrigger finds the target's FireballRollMono and destroys it.
 */
using UnityEngine;

//火砂

public class FireballRollBuff : MonoBehaviour {


	void Start()
	{
		BuffInfo info = GetComponent<BuffInfo>();
		info.AddRemoveTargetEvent("RemoveFireballRoll");
	}

	void RemoveFireballRollTrigger()
	{
		BuffInfo info = GetComponent<BuffInfo>();
		State state = info.target.GetComponent<State>();
		FireballRollMono mono = state.triggerCtrl.GetComponent<FireballRollMono>();
		if(mono)
		{
			mono.RemoveEffect();
		}
	}
}
