/*
 * Destroys its game object once the State's deathTime has elapsed after Start.
 */
using UnityEngine;

public class UnitDestroy : MonoBehaviour {	
	private float delayTime;
	
	void Start () {
		delayTime = GetComponent<State>().deathTime;	
	}

	void Update () {
		delayTime -= Time.deltaTime;
		if(delayTime < 0){
			Destroy(gameObject);
		}
	}
}
