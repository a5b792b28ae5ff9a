/*
 * Exposes RepelDelayTime(unit, centre, distance, repelSpd); its body and Update's are empty.
 */
using UnityEngine;

public class UnitRepelMono : MonoBehaviour {
	private void Update () {
	}

	public void RepelDelayTime(GameObject unit, Vector3 centre, float distance, float repelSpd){
	}
}
