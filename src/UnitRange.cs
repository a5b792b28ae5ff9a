/*
 * Static target-selection helpers built on the order helpers. Some spawn collider prefabs at a
 * point and hand them the caster, radius and type filters. Others walk a unit's
 * State.search.rangeUnits list, skip destroyed entries, and filter with AllowTarget plus
 * IsCanBeAttack or ownership checks. RandomGameObjects cuts a candidate list down to a random
 * subset, and SearchOwnerUnits uses it for that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;
using UnitSpace;
using UnityEngine.UI;

public class UnitRange : UnitOrder
{
	/// <summary>
	/// Picks are drawn without replacement from a copy, so the input list is untouched and no unit
	/// appears twice. With five units and num 3 it returns three distinct ones. With two units and
	/// num 3 it returns both in random order. A num of 0 or less returns an empty list.
	/// </summary>
	public static List<GameObject> RandomGameObjects(List<GameObject> list,int num)
	{
		List<GameObject> tempList = new List<GameObject>(list);
		List<GameObject> randomList = new List<GameObject>();
		for(int i = 0; i < num; i++)
		{
			if(0 < tempList.Count)
			{
				int random = UnityEngine.Random.Range(0, tempList.Count);
				randomList.Add(tempList[random]);
				tempList.RemoveAt(random);
			}else{
				break;
			}
		}
		return randomList;
	}

	public static GameObject FitUnitSphereFrame(GameObject speller,Vector3 point,float range,int time,SpellTarget spellTarget)
	{
		// These overloads differ only in argument types and order, so an int literal picks a time
		// overload and a float picks a delay one: 5 fills time, 5f fills delay. Most fill missing
		// values with time 0, delay 0 and an interval of 1 or 0.
		return FitUnitSphereFrame(speller, point, range, spellTarget.unitType, spellTarget.relaType, time, 0.0f, 1.0f);
	}

	public static GameObject FitUnitSphereFrame(GameObject speller,Vector3 point,float range,float delay,SpellTarget spellTarget)
	{
		return FitUnitSphereFrame(speller, point, range, spellTarget.unitType, spellTarget.relaType, 0, delay, 1.0f);
	}

	public static GameObject FitUnitSphereFrame(GameObject speller,Vector3 point,float range,SpellTarget spellTarget,float interval)
	{
		return FitUnitSphereFrame(speller, point, range, spellTarget.unitType, spellTarget.relaType, 99999, 0.0f, interval);
	}

	public static GameObject FitUnitSphereFrame(GameObject speller,Vector3 point,float range,int time,SpellTarget spellTarget,float interval)
	{
		return FitUnitSphereFrame(speller, point, range, spellTarget.unitType, spellTarget.relaType, time, 0.0f, interval);
	}

	public static GameObject FitUnitSphereFrame(GameObject speller,Vector3 point,float range,float delay,SpellTarget spellTarget,float interval)
	{
		return FitUnitSphereFrame(speller, point, range, spellTarget.unitType, spellTarget.relaType, 0, delay, interval);
	}

	public static GameObject FitUnitSphereFrame(GameObject speller,Vector3 point,float range,SpellTarget spellTarget)
	{
		return FitUnitSphereFrame(speller, point, range, spellTarget.unitType, spellTarget.relaType, 0, 0.0f, 0.0f);
	}

	public static GameObject FitUnitSphereFrame(GameObject speller,Vector3 point,float range,bool[] unitType,bool[] relaType)
	{
		return FitUnitSphereFrame(speller, point, range, unitType, relaType, 0, 0.0f, 0.0f);
	}

	public static GameObject FitUnitSphereFrame(GameObject speller,Vector3 point,float range,SpellTarget spellTarget,int time,float interval)
	{
		return FitUnitSphereFrame(speller, point, range, spellTarget.unitType, spellTarget.relaType, time, 0.0f, interval);
	}

	public static GameObject FitUnitSphereFrame(GameObject speller,Vector3 point,float range,bool[] unitType,bool[] relaType,int time,float delay,float interval)
	{
		// The loaded prefab must carry a ColliderSphereFrame component. The instance is placed at
		// point and named sphereFrame before it gets its data.
		GameObject UnitSphere = (GameObject)GameObject.Instantiate(Resources.Load("BuffCollider/colliderSphereFrame"));
		UnitSphere.name = "sphereFrame";
		UnitSphere.transform.position = point;
		ColliderSphereFrame colSphere = UnitSphere.GetComponent<ColliderSphereFrame>();
		colSphere.BaseData(speller,range,unitType,relaType,time,delay,interval);
		return UnitSphere;
	}
	/// <summary>
	/// Spell Unit FitUnit Sphere
	/// </summary>
	public static GameObject FitUnitSphereHit(GameObject speller,Vector3 point,float range,SpellTarget spellTarget)
	{
		return FitUnitSphereHit(speller, point, range, spellTarget.unitType, spellTarget.relaType);
	}

	public static GameObject FitUnitSphereHit(GameObject speller,Vector3 point,float range,bool[] unitType,bool[] relaType)
	{
		// This works like the frame version but uses the colliderSphereHit prefab, skips the
		// renaming and takes no timing values.
		GameObject UnitSphere = (GameObject)GameObject.Instantiate(Resources.Load("BuffCollider/colliderSphereHit"));
		UnitSphere.transform.position = point;
		ColliderSphereHit colSphere = UnitSphere.GetComponent<ColliderSphereHit>();
		colSphere.BaseData(speller,range,unitType,relaType);
		return UnitSphere;
	}
	/// <summary>
	/// 范围搜索敌方目标
	/// </summary>
	public static int SearchLockEnemyCount(GameObject source,SpellTarget spellTarget)
	{
		return SearchLockEnemyCount(source, spellTarget.unitType, spellTarget.relaType);
	}

	/// <summary>
	/// Only units already in the source's search list are counted; a unit outside that list is
	/// never counted.
	/// </summary>
	public static int SearchLockEnemyCount(GameObject source,bool[] unitType,bool[] relaType)
	{
		int count = 0;
		State sourceState = source.GetComponent<State>();
		foreach(GameObject unit in sourceState.search.rangeUnits)
		{
			if(unit && AllowTarget(source,unit,unitType,relaType) && IsCanBeAttack(unit))
			{
				count++;
			}
		}
		return count;
	}
	/// <summary>
	/// Search Closest Fit Unit
	/// </summary>
	public static GameObject SearchClosestFitUnit(Transform target,SpellTarget spellTarget)
	{
		return SearchClosestFitUnit(target, spellTarget.unitType, spellTarget.relaType);
	}

	/// <summary>
	/// Distance is measured on the XZ plane, ignoring height. The strict comparison keeps the
	/// first-found unit on ties, and null is returned when no unit passes. The filters treat target
	/// as the source unit.
	/// </summary>
	public static GameObject SearchClosestFitUnit(Transform target,bool[] unitType,bool[] relaType)
	{
		State targetState = target.GetComponent<State>();
		GameObject nearUnit = null;
		float distance = float.PositiveInfinity;
		foreach(GameObject unit in targetState.search.rangeUnits)
		{
			if(unit && IsCanBeAttack(unit))
			{
				float dis = DataCount.DistanceAxisXZ(unit.transform.position, target.position);
				if(AllowTarget(target.gameObject,unit,unitType,relaType) && dis < distance)
				{
					distance = dis;
					nearUnit = unit;
				}
			}
		}
		return nearUnit;
	}

	public static GameObject[] SearchOwnerUnits(GameObject source,int count,float range,bool[] unitType,bool[] relaType)
	{
		// range is converted with Data.YardToRange before it is compared against XZ distance. A
		// candidate must be alive, share the source's playerId and lie within the radius. Up to
		// count candidates are then picked at random, so fewer come back when fewer qualify.
		float radius = Data.YardToRange(range);
		List<GameObject> fitUnits = new List<GameObject>();
		State state = source.GetComponent<State>();
		Vector2 calculate = new Vector2(source.transform.position.x,source.transform.position.z);
		foreach(GameObject unit in state.search.rangeUnits)
		{
			if(unit){
				State targetState = unit.GetComponent<State>();
				if(!targetState.IsDead && targetState.playerId == state.playerId)
				{
					float distance = DataCount.DistanceAxisXZ(unit.transform.position, calculate);
					if(distance <= radius && AllowTarget(source,unit,unitType,relaType))
					{
						fitUnits.Add(unit);
					}
				}
			}
		}
		fitUnits = RandomGameObjects(fitUnits, count);
		GameObject[] restUnits = new GameObject[fitUnits.Count];
		fitUnits.CopyTo(restUnits);
		return restUnits;
	}
}
