/*
 * Keeps one general per caster. It summons a new one when none is alive; otherwise it tops up the
 * existing one by the stat difference from the last cast. It then heals the general, stops it and
 * moves it to the cast point.
 */
using UnityEngine;

public class TrainSoldierMono : MonoBehaviour {
	
	private int hp, atk, def;
	private GameObject general;
	private TrainSoldierUnit mono;
	private string mainSoldier, secoSoldier;
	
	public void SoldierName(string main, string second){
		mainSoldier = main;
		secoSoldier = second;
	}
	
	public void BaseData(int time, int hpData, int atkData, int defData, float lastData, Vector3 point){
		Vector3 pos = Data.ApplyForPoint(transform.position, point);
		if(!general || general.GetComponent<State>().HP <= 0){
			// 准备召唤
			State state = transform.parent.GetComponent<State>();
			int level = state.level;
			general = Unit.SummonNormal(mainSoldier, state.playerId, pos, 
				state.transform.eulerAngles.y);
			// 生成的触发器
			hp = 0;
			atk = 0;
			def = 0;
			state = general.GetComponent<State>();
			state.level = level;
			mono = state.triggerCtrl.gameObject.AddComponent<TrainSoldierUnit>();
			mono.SecoSoldier = secoSoldier;
			// 死循环跟随，但不是单位的朋友
			general.GetComponent<Action_Follow>().target = transform.parent;
			// 将军不会主动攻击，只会协助
			Action_Hatred hatred = general.GetComponent<Action_Hatred>();
			hatred.hateLevel = 1;
		}
		// 当将军存在
		Unit.SummonedAddition(general, hpData - hp, atkData - atk, defData - def, 0, 0);
		// 传递增援数据（只有将军有增援的触发器）
		mono.BaseData(time, (int)(hpData * 0.33f), (int)(atkData * 0.33f), (int)(defData * 0.33f), lastData);
		State generalSta = general.GetComponent<State>();
		generalSta.AddHP(generalSta.HPBase + generalSta.HPMagic);
		generalSta.monoCtrl.Stop();
		// These values become the baseline for the next cast's difference: a recast that raises HP
		// from 500 to 650 adds only 150.
		hp = hpData;
		atk = atkData;
		def = defData;
		// 将军调整位置
		NavMeshAgent nma = general.GetComponent<NavMeshAgent>();
		// The NavMeshAgent is disabled while the transform is set so it does not override the
		// move.
		nma.enabled = false;
		general.transform.position = pos;
		nma.enabled = true;
	}
}
