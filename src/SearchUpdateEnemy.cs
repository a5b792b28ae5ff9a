/*
 * Spreads UpdateEnemy calls over frames: each Update walks the search's rangeUnits, calls
 * UpdateEnemy on at most one live unit, and destroys itself when the list is used up.
 */
using UnityEngine;

public class SearchUpdateEnemy : MonoBehaviour {
	
	GameObject[] rangeUnits;
	
	int count;
	// Use this for initialization
	void Start () {
		
		State state =  GetComponent<State>();
		rangeUnits = state.search.rangeUnits;
	}
	
	// Update is called once per frame
	void Update () {
		while(count<rangeUnits.Length)
		{
			if(rangeUnits[count])
			{
				State state = rangeUnits[count].GetComponent<State>();
				if(state && state.search)
				state.search.UpdateEnemy();
				count++;
				return;
			}
			count++;
		}
		Object.Destroy(this);
	}
}
