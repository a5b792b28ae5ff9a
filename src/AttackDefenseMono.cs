/*
 * Applies the highest-level AttackDefense source on a unit as two buff objects, one for attack and
 * one for defense, added through the unit's State. AddSource and RemoveSource track every source
 * in skillSource and call ResetCurSourceData when the source in force is set again. Update
 * rechecks attack once a second because Atk includes a SkillAddition bonus that can change. When
 * no live source remains, the buffs are handed to State and the component destroys itself.
 */
using UnityEngine;
using UnitSpace;
using System.Linq;
using System.Collections.Generic;
public class AttackDefenseMono : MonoBehaviour {
	private float atk,def;

	private float runTime;
	private float interval = 1.0f;
	private GameObject atkBuff;
	private GameObject defBuff;
	private State state;
	private AttackDefense attackDefense;

	public GameObject[] skillSource = new GameObject[0];

	private GameObject curSource=null;
	//当前作用的技能的等级
	private int curParms=-1;
	
	void Update(){
		
		// state is set only by ResetCurSourceData, which the first AddSource always reaches
		// because curSource starts as null.
		if (!state.IsAidoing||!curSource) {
			return;
		}
		// Only attack is rechecked here; defense has no bonus and changes only through
		// ResetCurSourceData.
		if (Time.time > runTime + interval){
			runTime = Time.time;
			if(atk!=attackDefense.Atk){
				atk = attackDefense.Atk;
				BuffInfo buff=atkBuff.GetComponent<BuffInfo>();
				buff.data=atk;
				state.ResetBuffEffect(buff);
			}
		}
	}
	//Reset基础数据
	void ResetCurSourceData(GameObject source,AttackDefense mono){
		state=transform.parent.GetComponent<State>();
		attackDefense=mono;
		// Each buff is created or updated only when its value differs from the cached one. The
		// caches start at 0, so a value of 0 creates no buff.
		if(atk!=mono.Atk){
			atk=mono.Atk;
			//攻击Buff
			if(!atkBuff){
				// On first use the buff is instantiated, given its value and added to the unit;
				// later changes only update BuffInfo.data and have State reapply it.
				atkBuff = (GameObject) Instantiate(Resources.Load("BuffType/buff_atk"),transform.position,transform.rotation);
				BuffInfo buff=atkBuff.GetComponent<BuffInfo>();
				buff.data=atk;
				//添加基础倍率
				buff.AddUnitBaseProperty(state.gameObject);
				atkBuff.transform.parent=transform;
				state.AddUnitBuff(atkBuff);
			}else{
				BuffInfo buff=atkBuff.GetComponent<BuffInfo>();
				buff.data=atk;
				state.ResetBuffEffect(buff);
			}
		}
		if(def!=mono.Def){
			def=mono.Def;
			//物防Buff
			if(!defBuff){
				defBuff = (GameObject) Instantiate(Resources.Load("BuffType/buff_def"),transform.position,transform.rotation);
				BuffInfo buff=defBuff.GetComponent<BuffInfo>();
				buff.data=def;
				state.AddUnitBuff(defBuff);
				defBuff.transform.parent=transform;
			}else{
				BuffInfo buff=defBuff.GetComponent<BuffInfo>();
				buff.data=def;
				state.ResetBuffEffect(buff);
			}
		}
	}
	public void AddSource(GameObject source,AttackDefense mono){
		// Switches the source only when none is current or the new level is strictly higher.
		if (!curSource||mono.curParms>curParms) {
			curSource=source;
			curParms=mono.curParms;
			ResetCurSourceData(curSource,mono);

		}
		foreach (GameObject sour in skillSource) {
			if (sour&&sour == source) {
				return;
			} 
		}
		List<GameObject> temSource = new List<GameObject>();		
		temSource = skillSource.ToList ();
		temSource.Add (source);		
		skillSource = new GameObject[temSource.Count];
		temSource.CopyTo (skillSource);		
	}
	public void RemoveSource(GameObject source){
		List<GameObject> temSource = new List<GameObject> ();
		if(source==curSource){
			curSource=null;
			curParms=-1;
		}
		foreach (GameObject sour in skillSource) {
			if (sour&&  sour != source) {
				temSource.Add (sour);
				AttackDefense mono=sour.GetComponent<AttackDefense>();
				// If the current source was removed, curParms is -1, so the first highest-level
				// remaining source takes over.
				if(mono.curParms>curParms){
					curSource=sour;
					curParms=mono.curParms;
				}
			} 
		}
		if (temSource.Count > 0) {
			skillSource=new GameObject[temSource.Count];
			temSource.CopyTo(skillSource);
			ResetCurSourceData(curSource,curSource.GetComponent<AttackDefense>());
		}else{
			State state=transform.parent.GetComponent<State>();
			// The attack buff, which also got AddUnitBaseProperty when it was created, is cleared
			// through ClearSelectBasic, while the defense buff goes through DeleteSelectBuff.
			state.ClearSelectBasic(atkBuff);
			state.DeleteSelectBuff(defBuff);
			Destroy(this);
		}
	}
}
