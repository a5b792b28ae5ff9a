/*
 * A trigger sphere that tracks qualifying units inside its radius and pulses FitUnitsEffect to
 * this GameObject, or to the Message object when one is set. The first pulse comes two frames
 * after Start. With a count above 1 from BaseData, Update adds one pulse per interval, and
 * FitUnitsOver goes to the same receiver when curCount reaches 0.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class ColliderSphereFrame : MonoBehaviour 
{
	private GameObject speller;
	
	private GameObject message;
	public GameObject Message
	{
		set {
			message = value;
		}
	}
	
	private bool[] unitType;
	private bool[] relaType;
	
	/// <summary>
	/// maxCount 0 means one pulse, with no repeats and no FitUnitsOver.
	/// </summary>
	private int maxCount;
	private int curCount;
	private float runTime;
	private float intervalTime;
	
	public GameObject[] fitUnits = new GameObject[0];
	public GameObject[] FitUnits
	{
		get {
			return fitUnits;
		}
	}

	void Start ()
	{
		// An unparented sphere is placed under Data.levelBase before the pulse coroutine starts.
		if (!transform.parent) {
			transform.parent = Data.levelBase;
		}
		StartCoroutine (WaitSomeFrame (2));
	}
	
	IEnumerator WaitSomeFrame (int frame)
	{
		for (int i = 0; i < frame; i++) {
			yield return null;
		}
		SphereFrameEffect ();
	}
	
	void Update ()
	{
		if (maxCount != 0) {
			if (Time.time < runTime + intervalTime) 
				return;
			
			// The delayed first pulse does not decrement, so count 6 gives seven pulses, with
			// FitUnitsOver on the seventh.
			curCount--;
			
			runTime = Time.time;
			SphereFrameEffect ();
		}
	}
	
	void SphereFrameEffect () 
	{
		if (!message) {
			gameObject.SendMessage ("FitUnitsEffect", SendMessageOptions.DontRequireReceiver);
		} else {
			message.SendMessage ("FitUnitsEffect", SendMessageOptions.DontRequireReceiver);
		}
		
		if (maxCount != 0 && curCount == 0) {
			if (!message) {
				gameObject.SendMessage ("FitUnitsOver", SendMessageOptions.DontRequireReceiver);
			} else {
				message.SendMessage ("FitUnitsOver", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void BaseData (GameObject unit, float range, bool[] uType, bool[] rType, int time, float delay, float interval) 
	{
		speller = unit;
		unitType = uType;
		relaType = rType;
		
		int count = time;
		if (delay != 0) {
			// A nonzero delay replaces time: delay 3 and interval 0.5 give 6.
			count = Mathf.FloorToInt (delay / interval);
		}
		// Counts of 1 or less leave maxCount 0, so Update stays idle.
		if (count > 1) {
			runTime = Time.time;
			maxCount = curCount = count;
			intervalTime = interval;
		}
		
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
			AddUnit(other.gameObject);
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if (!UnitBase.IsUnit (other.gameObject))
			return;
		
		int unitIndex = 0;
		foreach (GameObject unit in fitUnits) {
			if (unit && unit == other.gameObject) {
				// Exits clear the slot without shrinking FitUnits.
				fitUnits[unitIndex] = null;
				break;
			}
			unitIndex++;
		}
	}
	
	public void AddUnit (GameObject unit)
	{
		int unitIndex = 0;
		int allow = -1;
		foreach (GameObject f_unit in fitUnits) {
			if (!f_unit && allow == -1) {
				allow = unitIndex;
				break;
			}
			unitIndex++;
		}
		
		if (allow == -1) {
			List<GameObject> ftUnits = new List<GameObject> ();
			ftUnits = fitUnits.ToList ();
			ftUnits.Add (unit);
			fitUnits = new GameObject[ftUnits.Count + 5];
			ftUnits.CopyTo (fitUnits);
		} else {
			fitUnits[allow] = unit;
		}
	}
}
