/*
 * Runs on the general's trigger child and spawns a reinforcement soldier every maxTime finished
 * attacks while the general is alive. Stats and lifetime come from BaseData.
 */
using UnityEngine;

public class TrainSoldierUnit : MonoBehaviour {
	
	float lastTime;
	int curTime, maxTime, hpAdd, atkAdd, defAdd;
	string secoSoldier;
	public string SecoSoldier {
		set {
			secoSoldier = value;
		}
	}
	
	void Start () {
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "TrainSoldier");
	}
	
	// 特殊触发方法
	private void TrainSoldierTrigger(){
		State state = transform.parent.GetComponent<State>();
		// Attacks are not counted while the general is dead.
		if(state.HP > 0){
			curTime++;
			// With maxTime 6, the sixth attack spawns a soldier and the count restarts from zero.
			if(curTime == maxTime){
				curTime = 0;
				Vector3[] aroundPoints = Data.ApplyForPoints(transform.position, 
					1, 4, Data.SpawnPointsSort10X10(90));
				GameObject soldier = Unit.SummonNormal(secoSoldier, state.playerId, 
					aroundPoints[Random.Range(0, aroundPoints.Length)],
					state.transform.eulerAngles.y, lastTime);
				Unit.SummonedAddition(soldier, hpAdd, atkAdd, defAdd, 0, 0);
			}
		}
	}
	
	public void BaseData(int time, int hpData, int atkData, int defData, float lastData){
		maxTime = time;
		hpAdd = hpData;
		atkAdd = atkData;
		defAdd = defData;
		lastTime = lastData;
	}
}
