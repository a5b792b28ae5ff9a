/*
 * Tracks every DoomBirth skill object granting this effect to one unit and keeps the settings of
 * the one with the highest curParms. Start adds the string "DoomBirth" to the sibling
 * TriggerCtrl's death-damage event list. AddSource and RemoveSource maintain the skillSource array
 * and the current source. DoomBirthTrigger adds a DoomBirthUnit to the parent object, carrying the
 * chosen level, type and skillIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq; //toList

public class DoomBirthMono : MonoBehaviour {

	private	void Start(){
		TriggerCtrl trigger = GetComponent<TriggerCtrl>();
		trigger.AddEventString(ref trigger.deathDamEvent, "DoomBirth");
		
	}
    private void DoomBirthTrigger(){
		// The spawner goes on the parent object, so the Destroy(this) in RemoveSource does not
		// remove it.
		DoomBirthUnit doomBirthUnit = transform.parent.gameObject.AddComponent<DoomBirthUnit>();
		doomBirthUnit.level = level;
        doomBirthUnit.type = type;
        doomBirthUnit.skillIndex = skillIndex;
	}
	
	private int level;
	private int type;
    private int skillIndex;
	
	private GameObject curSource;
	private int curParms;
    
    public GameObject[] skillSource = new GameObject[0];
    
    private void ResetCurSourceData(GameObject source, DoomBirth mono){
    
        type = mono.Type;
        level = mono.Level;
        skillIndex = mono.SkillIndex;

	}
    
    public void AddSource(GameObject source, DoomBirth mono){
		// A new source replaces the current one only when there is no current source or its
		// curParms is strictly higher, so on a tie the earlier source stays. This check runs
		// before the duplicate test, so a source that is already listed and whose curParms rose
		// still takes over.
		if(!curSource || mono.curParms > curParms){
			curSource = source;
			curParms = mono.curParms;
			ResetCurSourceData(curSource, mono);
		}
		
		foreach(GameObject unit in skillSource){
			if(unit && unit == source){
				return ;
			}
		}
        List<GameObject> sourceList = new List<GameObject>();
		sourceList = skillSource.ToList();
		sourceList.Add(source);
		skillSource = new GameObject[sourceList.Count];
		sourceList.CopyTo(skillSource);
	}

	public void RemoveSource(GameObject source){
		List<GameObject> sourceList = new List<GameObject>();
		if(source == curSource){
			curSource = null;
			// Setting -1 lets any remaining source, even one at curParms 0, win the scan below.
			curParms = -1;
		}
		DoomBirth unit = null;
		foreach(GameObject sourceUnit in skillSource){
			// Entries whose objects were destroyed are dropped here, so the rebuilt array is also
			// compacted.
			if(sourceUnit && sourceUnit != source){
				sourceList.Add(sourceUnit);
				unit = sourceUnit.GetComponent<DoomBirth>();
				if(unit.curParms > curParms){
					curSource = sourceUnit;
					curParms = unit.curParms;
				}
			}
		}
		if(sourceList.Count > 0){
			skillSource = new GameObject[sourceList.Count];
			sourceList.CopyTo(skillSource);
			ResetCurSourceData(curSource, curSource.GetComponent<DoomBirth>());
		}else{
			Destroy(this);
		}
	}


}
