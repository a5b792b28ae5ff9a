/*
 * Each time FitUnitsEffect runs, it heals every still-existing unit in the sphere frame by the
 * stored amount. FitUnitsOver marks the parent effect for deletion.
 */
using UnityEngine;

public class WaterFogUnits : MonoBehaviour {
	
	private float data;
	
	private void FitUnitsEffect(){
		ColliderSphereFrame range = GetComponent<ColliderSphereFrame>();
		State target;
		foreach(GameObject unit in range.FitUnits){
			if(!unit){
				continue;
			}
			target = unit.GetComponent<State>();
			Skill.EffectUnit(unit, "restoreHPTarget", 0.5f, "chest");
			target.AddHP(data);
		}
	}
	
	private void FitUnitsOver(){
		transform.parent.gameObject.AddComponent<EffectDelete>();
	}
	
	public void BaseData(GameObject source, float dataData){
		data = dataData;
	}
}
