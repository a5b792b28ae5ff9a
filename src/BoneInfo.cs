/*
 * Tags a bone object with the part type it carries, which is head by default.
 */
using UnityEngine;
using UnitSpace;

public class BoneInfo : MonoBehaviour 
{
	public PartType boneType=PartType.head;
}
