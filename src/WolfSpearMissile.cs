/*
 * Carries WolfSpear poison on a missile. At Start it copies the poison values from the speller's
 * WolfSpearMono and checks the target once; on the missile's attack-end event it poisons the
 * target only if that check passed. The values are fixed at launch.
 */
using UnityEngine;

public class	WolfSpearMissile : MonoBehaviour {
	
	private	int 	overlay;
	private	float	poison;
	private	float 	atkSpd;
	private	float 	movSpd;
	private	float	delayTime;
	private	bool	toDone;
	
	void Start(){
		Missile mis = GetComponent<Missile>();
		mis.AddEventString(ref mis.atkEndEvent, "WolfSpear");
		State 	state = mis.speller.GetComponent<State>();
		WolfSpearMono wspear = state.triggerCtrl.GetComponent<WolfSpearMono>();
		poison = wspear.Poison;
		atkSpd = wspear.AtkSpd;
		movSpd = wspear.MovSpd;
		overlay = wspear.Overlay;
		toDone = wspear.IsCanDone(mis.target);
	}
	
	void	WolfSpearTrigger(){
		if(!toDone){ return; }
		Missile mis = GetComponent<Missile>();
		UnitBuff.PoisonUnit(mis.speller, mis.target, poison, atkSpd, movSpd, overlay, 5);
	}
}
