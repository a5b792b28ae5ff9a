/*
 * Enables the State's agent once IsLaunch and IsAidoing are both true, then removes itself.
 */
using UnityEngine;

public class Order_EnableAgent : MonoBehaviour {

	private State state;
	
	void Start () {
		state = GetComponent<State>();
	}
	
	void Update () {
		if (state.IsLaunch && state.IsAidoing) {
			state.agent.enabled = true;
			Destroy (this);
		}
	}
}
