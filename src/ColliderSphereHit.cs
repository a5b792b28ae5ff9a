/*
 * A trigger sphere that, once BaseData has set the caster, filters and radius, reports each
 * qualifying unit entering it.
 */
using UnityEngine;

//通过对象将伤害目标计算一次并通知攻击者特效接受机制
[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class ColliderSphereHit : MonoBehaviour 
{
	private GameObject speller;
	private bool[] unitType;
	private bool[] relaType;
	
	private GameObject lastUnit;
	public GameObject LastUnit
	{
		get {
			return lastUnit;
		}
	}
	
	public GameObject Speller
	{
		get {
			return speller;
		}
	}
	
	public void BaseData (GameObject unit, float range, bool[] uType, bool[] rType)
	{
		speller = unit;
		unitType = uType;
		relaType = rType;
		
		SphereCollider col = GetComponent<SphereCollider>();
		col.radius = Data.YardToRange (range);
		col.isTrigger = true;
		col.enabled = true;
		
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (!UnitBase.IsUnit (other.gameObject))
			return;
		
		if (UnitBuff.AllowTarget (speller, other.gameObject, unitType, relaType)) {
			lastUnit = other.gameObject;
			
			// No list of hit units is kept, so a unit that leaves and re-enters is reported again.
			// lastUnit is set first, so a receiver can read LastUnit while handling the message.
			gameObject.SendMessage("SphereHitEffect", SendMessageOptions.DontRequireReceiver);
		}
	}
}
