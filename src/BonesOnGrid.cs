/*
 * Holds a public array of bone GameObjects and has no behaviour.
 */
using UnityEngine;

public class BonesOnGrid : MonoBehaviour
{
	public GameObject[] bones;
}
