/*
 * Once state.IsAidoing is true, enables the SphereCollider and destroys this component.
 */
using UnityEngine;

public class SearchLaunch : MonoBehaviour {
	
	public State state;
	
	void Update () {
	
		if(!state.IsAidoing){return;}
		SphereCollider col = GetComponent<SphereCollider>();
		col.enabled = true;
		Object.Destroy(this);
	}
}
