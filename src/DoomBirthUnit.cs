/*
 * Spawns one extra unit two frames after being added. The new unit gets the host's NavMeshAgent
 * walkable mask, player id, facing and position, and its level is the host's level plus level. It
 * is given Action_LaunchAI, and an ability is assigned and recorded when skillIndex is positive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DoomBirthUnit : MonoBehaviour {

	public int level;
	public int type;
	public int skillIndex;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(WaitFromFrame(2));
	}
	
	private IEnumerator WaitFromFrame(int frame){
		for(int i = 0; i< frame; ++i){
			// Each yield of 0 waits one frame, so a frame count of 2 delays creation by two
			// frames.
			yield return 0;
		}
		int walkMask = GetComponent<NavMeshAgent>().walkableMask;
		State state = GetComponent<State>();
		// Level example: a host at level 3 with level 2 creates a level 5 unit.
		GameObject unit = Data.screenInfo.UnitCreateExtra(type, state.playerId, state.level + level, walkMask,
                transform.eulerAngles.y, transform.position);
		unit.AddComponent<Action_LaunchAI>();
        if(skillIndex > 0){
            Data.unitAbility.AssignUnitAbility(unit, skillIndex);
            SaveMapUnit.SaveExtraAIData(unit.GetComponent<State>().prefabId, skillIndex, 0, 0);
        }
		
	}
}
