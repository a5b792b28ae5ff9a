/*
 * Registers itself in Data.holdManage and keeps two growable arrays of station objects and global
 * unit objects. Each add copies the array into a list, appends the new object, and copies the list
 * into a new array. An array returned earlier by a getter therefore keeps its old contents.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ScreenHoldManage : MonoBehaviour 
{
	GameObject[] stations = new GameObject[0];
	GameObject[] globalUnits = new GameObject[0];
	
	void Awake()
	{
		Data.holdManage = this;
	}

	#region HoldBuff
	public GameObject[] Stations
	{
		get{return stations;}
	}

	public GameObject[] GlobalUnits
	{
		get{return globalUnits;}
	}

	public void StationsAdd(GameObject info)
	{
		List<GameObject> buffList = new List<GameObject>();
		buffList = stations.ToList();
		buffList.Add(info);
		
		stations = new GameObject[buffList.Count];
		buffList.CopyTo(stations);
	}

	public void GlobalUnitsAdd(GameObject unit)
	{
		List<GameObject> buffList = new List<GameObject>();
		buffList = globalUnits.ToList();
		buffList.Add(unit);

		globalUnits = new GameObject[buffList.Count];
		buffList.CopyTo(globalUnits);
	}
	#endregion
}
