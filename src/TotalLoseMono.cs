/*
 * Holds one active link on a caster's trigger child. BaseData creates or reuses the caster buff
 * and makes one buff per linked enemy. The attacked-damage handler relays each melee hit to every
 * enemy whose buff still exists. RemoveEffect, reached through TotalLoseBuff, destroys the target
 * buffs and this component, so the next cast adds a fresh one.
 */
using UnityEngine;

public class TotalLoseMono : MonoBehaviour {
	
	private float rate;
	private State spellerState;
	private GameObject speller;
	private GameObject spellerBuff;
	private GameObject[] targetBuff;
	private GameObject[] fitUnits;
	// 1. 挂在技能物体的发动者身上，动态绑定
	void Start () {
		// 子物体绑触发器，监控施术者
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString(ref triggerCtrl.atkedDamagEvent, "TotalLose");
	}
	
	// 2. 子物体的脚本监控攻击至近战单位会触发
	private void TotalLoseTrigger(){
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		// 攻击者是远程不生效
		State attacker = triggerCtrl.attacker.GetComponent<State>();
		if(attacker.isRemote){
			return;
		}
		
		// 传输差额伤害
		for(int i=0; i<targetBuff.Length; i++){
			// A destroyed target buff drops that enemy from the relay; fitUnits and targetBuff
			// share indexes because both are built from the same units array.
			if(targetBuff[i]){
				State target = fitUnits[i].GetComponent<State>();
				// A lastFloat of 200 at rate 1.2 sends 240 real damage to each linked enemy.
				target.AttackDamage(speller, triggerCtrl.lastFloat * rate, UnitSpace.DamageType.real);
			}
		}
	}
	
	// 4. 发动技能时初始化数据
	public void BaseData(GameObject unit, GameObject skill, GameObject[] units, float data, float delay){
		// The percentage is truncated to an int before scaling, so 132.7 becomes 1.32.
		rate = (int)data * 0.01f;
		speller = unit;
		fitUnits = units;
		spellerState = transform.parent.GetComponent<State>();
		BuffInfo buff;
		if(!spellerBuff){
			spellerBuff = Instantiate(Resources.Load("BuffMagic/totalLose_icon")) as GameObject;
			spellerBuff.transform.parent = transform;
			spellerBuff.AddComponent<TotalLoseBuff>();
			buff = spellerBuff.GetComponent<BuffInfo>();
			buff.BaseData(unit, skill);
			SkillMagic skillMagic = spellerBuff.GetComponent<SkillMagic>();
			if(skillMagic){
				skillMagic.AddTargetMagic(unit);
			}
			spellerState.AddUnitBuff(spellerBuff);
		}
		else{
			buff = spellerBuff.GetComponent<BuffInfo>();
		}
		// This runs on both paths, so a recast extends the existing caster buff instead of
		// creating another.
		buff.DelayBuffTiming(unit, delay);		// Buff 褪去
		
		// 承受者
		if(targetBuff != null){
			// Previous target buffs get AutoDestroyTime before the array is replaced, because the
			// new array no longer refers to them.
			for(int i=0; i<targetBuff.Length; i++){
				if(targetBuff[i]){
					targetBuff[i].AddComponent<AutoDestroyTime>();
				}
			}
		}
		targetBuff = new GameObject[units.Length];
		for(int i=0; i<units.Length; i++){
			State target = units[i].GetComponent<State>();
			targetBuff[i] = Instantiate(Resources.Load("BuffMagic/totalLose_target")) as GameObject;
			targetBuff[i].transform.parent = transform;
			targetBuff[i].GetComponent<BuffInfo>().BaseData(target.gameObject, skill);
			target.AddUnitBuff(targetBuff[i]);
		}
	}
	
	// 3. Buff 的消失方法触发
	// 当 Buff 持续时间到 或 承受者死亡
	public void RemoveEffect(){
		// 摧毁承受者 Buff
		for(int i=0; i<targetBuff.Length; i++){
			if(targetBuff[i]){
				Destroy(targetBuff[i]);
			}
		}
		// 摧毁自身
		Destroy(this);
	}
}
