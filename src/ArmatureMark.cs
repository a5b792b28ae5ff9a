/*
 * Empty marker component; its presence flags a unit as queued for armature creation.
 */
using UnityEngine;

public class ArmatureMark : MonoBehaviour {
}
