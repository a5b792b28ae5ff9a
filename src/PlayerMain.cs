/*
 * Marks this object as the local player and control target, then removes itself.
 */
using UnityEngine;

public class PlayerMain : MonoBehaviour {

	void Start () {
		Data.localPlayer = gameObject;
		Data.ctrlTarget = gameObject;
		Destroy (this);
	}
}
