/*
 * Buff-icon component that, when its BuffInfo removes it, strips the MentalityAttackUnit from the
 * buffed unit's trigger object.
 */
using UnityEngine;

public class MentalityAttackBuff : MonoBehaviour
{
	void Awake()
	{
		BuffInfo bufInfo = GetComponent<BuffInfo>();
		bufInfo.AddRemoveTargetEvent("RemoveMentalityAttack");
	}

	void RemoveMentalityAttackTrigger()
	{
		BuffInfo bufInfo = GetComponent<BuffInfo>();
		State targetState = bufInfo.target.GetComponent<State>();
		MentalityAttackUnit mono = targetState.triggerCtrl.GetComponent<MentalityAttackUnit>();
		if(mono)
			mono.RemoveEffect();
	}
}
