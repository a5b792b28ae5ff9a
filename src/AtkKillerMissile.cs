/*
 * Registers AtkKiller on the missile's attack-end event; AtkKillerTrigger sets the missile
 * target's HP to zero.
 */
using UnityEngine;

public class AtkKillerMissile : MonoBehaviour 
{
	void Start () 
	{
		var monoCS = GetComponent<Missile>();
		monoCS.AddEventString(ref monoCS.atkEndEvent,"AtkKiller");
	}
	
	void AtkKillerTrigger()
	{
		var monoCS = GetComponent<Missile>();
		State targetState = monoCS.target.GetComponent<State>();
		targetState.HP = 0;
	}
}
