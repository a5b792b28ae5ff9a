/*
 * Runs on a unit's trigger object and merges the registered ArmorSoldier skill objects into one
 * halo that is driven by the highest-level source. AddSource and RemoveSource keep skillSource and
 * the current source in step and reapply the halo data through ResetCurSourceData. Update rechecks
 * the current attack speed once a second while the unit is active. When no live source remains,
 * the halo and this component are destroyed.
 */
using UnityEngine;
using UnitSpace;
using System.Linq;
using System.Collections.Generic;
public class ArmorSoldierMono : MonoBehaviour {
	private float atkSpd;
	private float runTime;
	private float interval = 1.0f;
	private GameObject skillHalo;
	private State state;
	private ArmorSoldier attackDefense;

	public GameObject[] skillSource = new GameObject[0];

	private GameObject curSource=null;
	//当前作用的技能的等级
	private int curParms=-1;
	
	void Update(){

		// state is assigned only in ResetCurSourceData, which the first AddSource always reaches
		// because curSource starts as null.
		if (!state.IsAidoing||!curSource) {
			return;
		}
		// Throttles the check to once per interval; runTime starts at 0, so the first check
		// happens once Time.time passes 1.
		if (Time.time > runTime + interval){
			runTime = Time.time;
			if(atkSpd!=attackDefense.AtkSpd){
				atkSpd = attackDefense.AtkSpd;
				BuffHalo buffHalo = skillHalo.GetComponent<BuffHalo> ();
				// The halo is refreshed only when attack speed changed; defense is sent along
				// because the halo data carries both values.
				buffHalo.ResetHaloData(new float[]{attackDefense.AtkSpd,attackDefense.Def});
			}
		}
	}
	//Reset基础数据
	void ResetCurSourceData(GameObject source,ArmorSoldier mono){
		atkSpd = mono.AtkSpd;
		state=transform.parent.GetComponent<State>();
		attackDefense=mono;
		if (!skillHalo) {
			skillHalo = (GameObject)Instantiate (Resources.Load ("BuffMagic/armorSoldierHalo"));
			skillHalo.transform.parent=state.haloGroup;
			skillHalo.transform.localPosition=Vector3.zero;
			
			BuffHalo buffHalo = skillHalo.GetComponent<BuffHalo>();
			buffHalo.BaseData (state.gameObject, source, mono.Range, new float[]{mono.AtkSpd,mono.Def});

		}else{
			BuffHalo buffHalo = skillHalo.GetComponent<BuffHalo>();
			buffHalo.ResetHaloData (new float[]{mono.AtkSpd,mono.Def});
		}
	}
	public void AddSource(GameObject source,ArmorSoldier mono){
		// A source takes over only when none is current or its level is strictly higher. With
		// level 2 in force, another level 2 source leaves the halo unchanged, while a level 3
		// source replaces it.
		if (!curSource||mono.curParms>curParms) {
			curSource=source;
			curParms=mono.curParms;
			ResetCurSourceData(curSource,mono);
			
		}
		foreach (GameObject sour in skillSource) {
			// Destroyed entries test false, so only a live matching source ends the call before it
			// is appended.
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
				ArmorSoldier mono=sour.GetComponent<ArmorSoldier>();
				// When the current source was removed, curParms is -1 here, so the first remaining
				// source with the highest level becomes current.
				if(mono.curParms>curParms){
					curSource=sour;
					curParms=mono.curParms;
				}
			} 
		}
		if (temSource.Count > 0) {
			skillSource=new GameObject[temSource.Count];
			temSource.CopyTo(skillSource);
			ResetCurSourceData(curSource,curSource.GetComponent<ArmorSoldier>());
		}else{
			Destroy(skillHalo);
			Destroy(this);
		}
	}
}
