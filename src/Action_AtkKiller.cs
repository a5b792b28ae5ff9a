/*
 * When an attack by this unit ends, sets the HP of the unit it hit to zero.
 */
using UnityEngine;

public class Action_AtkKiller : MonoBehaviour
{
    TriggerCtrl triggerCtrl;

	void Start ()
    {
        triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "AtkKiller");
    }
	
	void AtkKillerTrigger ()
    {
        State state = triggerCtrl.attacked.GetComponent<State>();
        state.HP = 0;
    }
}
