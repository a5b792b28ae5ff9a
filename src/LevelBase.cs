/*
 * Publishes this object's transform as Data.levelBase during Awake.
 */
using UnityEngine;

public class LevelBase : MonoBehaviour {
	
	void Awake () {
		Data.levelBase = transform;
	}

}
