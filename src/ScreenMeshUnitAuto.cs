/*
 * Empty component: its Start and Update have no body, so it does nothing.
 */
using UnityEngine;

public class ScreenMeshUnitAuto : MonoBehaviour {

  void Start () {
	
	}
	
	void Update () {
	
	}
}
