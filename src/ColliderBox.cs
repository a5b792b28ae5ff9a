/*
 * A trigger box that reports units passing the spell's unit and relation filters. BaseData must
 * run first to set the caster, filters, size and event name. Each qualifying entry then sets
 * lastUnit and sends eventHit plus "Trigger" to this GameObject, once per unit unless repeats are
 * allowed.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]                               //使用箱体碰撞
[RequireComponent(typeof(Rigidbody))]
public class ColliderBox : MonoBehaviour
{
	/// <summary>
	/// False by default, so entered units are recorded in collidedUnits and skipped on later
	/// entries.
	/// </summary>
	private bool isRepeart;
	public bool IsRepeart
	{                                                                     //重复碰撞吗？
		set {
			isRepeart = value;
		}
	}
	
	public string eventHit;                                               //碰撞触发后事件，具体可以有C#的方法调用，也可以自定义
	
	public GameObject[] collidedUnits = new GameObject[0];                //碰撞单位
	private bool[] unitType;                                              //不同单位过滤器
	private bool[] relaType;                                              //不同关系过滤器
	
	public GameObject speller;                                            //面向的技能单位
	
	public GameObject lastUnit;                                           //最后一个碰撞单位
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

	public void BaseData(GameObject unit, Vector3 volume, SpellTarget spellTarget, string trigger)
	{                                                                     //初始化箱体碰撞盒参数
		speller = unit;
		unitType = spellTarget.unitType;
		relaType = spellTarget.relaType;
		
		BoxCollider col = GetComponent<BoxCollider>();
		col.isTrigger = true;
		// Lifts the box so its bottom sits at the object's origin: volume (2, 4, 2) gives center
		// (0, 2, 0).
		col.center = Vector3.up * volume.y / 2;
		col.size = volume;
		
		eventHit = trigger;
		col.enabled = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (LayerMask.LayerToName(other.gameObject.layer) != "Unit")      //当碰撞不是单位则对象不在此碰撞检测流程内
			return;
		
		if (UnitBuff.AllowTarget(speller, other.gameObject, unitType, relaType)) {
			// lastUnit is set before the repeat check, so an entry that is skipped still changes
			// LastUnit.
			lastUnit = other.gameObject;                                  //如果不存在不同单位碰撞选项则不予许碰撞触发
			if (!isRepeart) {
				if (System.Array.IndexOf(collidedUnits, lastUnit) == -1) {    //如果是重复碰撞则不予以记录
					AddUnit(lastUnit);
				} else {
					return;
				}
			}
			
			gameObject.SendMessage(eventHit + "Trigger", SendMessageOptions.DontRequireReceiver);
		}

	}
	
	public void AddUnit(GameObject unit)
	{                                                                    //一次性检测碰撞目标记录
		// The first empty slot is reused, including one whose unit was destroyed, since a
		// destroyed GameObject tests false.
		int unitIndex = 0;                                               //维护数组记录
		int allow = -1;
		foreach (GameObject c_unit in collidedUnits) {
			if (!c_unit && allow == -1) {
				allow = unitIndex;
				break;
			}
			unitIndex++;
		}
		if (allow == -1) {
			List<GameObject> clUnits = new List<GameObject>();
			clUnits = collidedUnits.ToList();
			clUnits.Add(unit);
			// When the array is full it grows with five spare slots: length 0 becomes 6 with the
			// unit at index 0, and the next full array of 6 becomes 12.
			collidedUnits = new GameObject[clUnits.Count + 5];
			clUnits.CopyTo(collidedUnits);
		} else {
			collidedUnits[allow] = unit;
		}
	}
}
