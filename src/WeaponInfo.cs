/*
 * Holds a weapon's attack settings, sounds and saved local pose. InitBaseData copies the current
 * local position, rotation and scale into boneLoc, boneRot and boneSca.
 */
using UnityEngine;

public class WeaponInfo : MonoBehaviour 
{
	public int damRange;
	public bool weaponClip,isRemote=false;
	public AudioClip atkClip1,atkClip2;
	public bool isCustomMissile=false;
	public UnitSpace.MissileInfo cMissile;
	
	public Transform parent;
	public Vector3 boneLoc,boneRot,boneSca;
	public void InitBaseData(){
		boneLoc=transform.localPosition;
		boneRot=transform.localEulerAngles;
		boneSca=transform.localScale;
	}
}
