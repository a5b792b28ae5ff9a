/*
 * Collects the ArmourAway sources registered on a unit's trigger object and keeps one halo,
 * parented to this object, that carries the range and negated defense of the highest-level source.
 * There is no per-frame refresh; the halo data changes only when AddSource or RemoveSource calls
 * ResetCurSourceData. When no live source remains, the halo and this component are destroyed.
 */
using UnityEngine;
using UnitSpace;
using System.Linq;
using System.Collections.Generic;
public class ArmourAwayMono : MonoBehaviour {
	private float range;
	private float def;
	private GameObject defHalo;

	public GameObject[] skillSource = new GameObject[0];

	private GameObject curSource=null;
	//当前作用的技能的等级
	private int curParms=-1;

	//Reset基础数据
	void ResetCurSourceData(GameObject source,ArmourAway mono){

 		range = mono.Range;
		def=mono.Def();
		State  state=transform.parent.GetComponent<State>();
		if (!defHalo) {
			defHalo = (GameObject)Instantiate (Resources.Load ("BuffMagic/armourAwayHalo"));
			defHalo.name="armourAwayHalo";
			defHalo.transform.parent=transform;
			defHalo.transform.localPosition=Vector3.zero;
			BuffHalo buffHalo = defHalo.GetComponent<BuffHalo>();
			// Defense is negated, so a def of 7 reaches the halo as -7.
			buffHalo.BaseData (state.gameObject, source, range, new float[]{-def});
		}else{
			BuffHalo buffHalo = defHalo.GetComponent<BuffHalo>();
			buffHalo.ResetHaloData (new float[]{-def});
		}
	}
	public void AddSource(GameObject source,ArmourAway mono){
		// Ties keep the current source, and only a strictly higher level swaps it. The duplicate
		// check below still runs, so a known source is not listed twice.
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
				ArmourAway mono=sour.GetComponent<ArmourAway>();
				// After the current source is removed, curParms is -1, so the first highest-level
				// surviving source becomes current.
				if(mono.curParms>curParms){
					curSource=sour;
					curParms=mono.curParms;
				}
			} 
		}
		if (temSource.Count > 0) {
			skillSource=new GameObject[temSource.Count];
			temSource.CopyTo(skillSource);
			ResetCurSourceData(curSource,curSource.GetComponent<ArmourAway>());
		}else{
			Destroy(defHalo);
			Destroy(this);
		}
	}
}
