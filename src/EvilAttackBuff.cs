/*
 * Ties the curse's lifetime to its icon buff. Start registers RemoveEvilAttack as the buff's
 * remove-target event. When that fires, RemoveEvilAttackTrigger removes the EvilAttackUnit found
 * on the buff target's trigger object, if there is one.
 */
using UnityEngine;

public class EvilAttackBuff : MonoBehaviour {
    void Start() {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemoveEvilAttack");
    }
	
	void RemoveEvilAttackTrigger () {
		BuffInfo buffInfo = GetComponent<BuffInfo>();
		State state = buffInfo.target.GetComponent<State>();
		EvilAttackUnit evilAtk = state.triggerCtrl.GetComponent<EvilAttackUnit>();
		if (evilAtk) {
			evilAtk.RemoveEvilAttack();
		}
	}
}
