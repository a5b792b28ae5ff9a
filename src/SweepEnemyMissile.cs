/*
 * Empty component with no fields or methods; attaching it adds nothing.
 */
using UnityEngine;
using UnitSpace;

public class SweepEnemyMissile : MonoBehaviour {
	
}
