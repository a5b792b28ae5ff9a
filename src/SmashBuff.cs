/*
 * Marks the smash icon buff. On start it registers a remove-target event on its BuffInfo, and its
 * handler calls RemoveSmash on the SmashMono found on the buff target's trigger controller.
 */
using UnityEngine;

public class SmashBuff : MonoBehaviour {
	void Start () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		buffInfo.AddRemoveTargetEvent("RemoveSmash");
	}

    void RemoveSmashTrigger()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State state = buffInfo.target.GetComponent<State>();
        SmashMono smashMono = state.triggerCtrl.GetComponent<SmashMono>();
        if (smashMono)
        {
            smashMono.RemoveSmash();
        }
    }
}
