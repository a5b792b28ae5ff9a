using UnityEngine;

public class Level_CtrlOnStart : MonoBehaviour {

	private GameObject unit;
	private bool isOutcast;

	void Start () {
		unit = transform.parent.gameObject;//物体存活时无法赋值
		// The flag is read once at Start, so later changes on this unit are not carried over.
		isOutcast = transform.parent.GetComponent<State>().IsOutcast;

		TriggerCtrl trigger = GetComponent<TriggerCtrl>(); 
		trigger.AddEventString(ref trigger.selectedEvent, "Level_CtrlOnStart");	
	}

	void Level_CtrlOnStartTrigger () { //替换之前单位生成单位
		if (Data.ctrlTarget != unit) { //控制更改
			State state = Data.ctrlTarget.GetComponent<State>();
			state.birthLoc = Data.heroPoints[state.saveListId]; 
			state.returnLoc = state.birthLoc;
			Unit.MoveToLocation(Data.ctrlTarget,Data.heroPoints[state.saveListId]);
			state.IsOutcast = isOutcast;

			SaveGame.HeroListStandin(state.saveListId);
			Data.playerCtrl.PlayerTargetAtOnce(unit);

			//shadows
			state = unit.GetComponent<State>();
			state.CloseSelectCircle();
			state.IsOutcast = true;
			SaveGame.HeroListStandon(state.saveListId);
			SaveKey.HeroListLastSet(state.saveListId);
		}
	}
}
