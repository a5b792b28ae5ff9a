/*
 * A trigger box that lists the qualifying units inside it and pulses FitUnitsEffect to this
 * GameObject. Another component can then act on FitUnits. The first pulse comes two frames after
 * Start. If BaseData gives a count of 2 or more, Update repeats the pulse every interval until the
 * count runs out, and FitUnitsOver follows the last pulse.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class ColliderBoxFrame : MonoBehaviour 
{
	private GameObject speller;
	public bool[] unitType;
	public bool[] relaType;
	
	/// <summary>
	/// Pulses left. It stays 0 when BaseData gets a time below 2, and then Update never pulses.
	/// </summary>
	private int callTime;
	private int number;
	private float intervalTime;
	private float runTime;
	
	public GameObject[] fitUnits = new GameObject[0];
	public GameObject[] FitUnits
	{
		get {
			return fitUnits;
		}
	}

	//碰撞检测箱
	void Start ()
	{
		// The two-frame wait lets trigger entries from those frames reach fitUnits before the
		// first pulse.
		StartCoroutine(WaitSomeFrame(2));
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
		if (callTime == 0)
			return;
		
		if (Time.time < runTime + intervalTime)
			return;
		
		runTime = Time.time;
		
		SphereFrameEffect ();
	}
	
	void SphereFrameEffect () 
	{
		gameObject.SendMessage ("FitUnitsEffect", SendMessageOptions.DontRequireReceiver);
		
		// Trace with time 3: the delayed pulse leaves 2, and two timed pulses bring it to 0, the
		// second also sending FitUnitsOver. With no repeats, FitUnitsOver follows the single pulse
		// at once.
		if (callTime > 0) {
			callTime--;
		}
		
		if (callTime <= 0) {
			gameObject.SendMessage ("FitUnitsOver", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void ResetUnits () 
	{
		fitUnits = new GameObject[0];
	}
	
	public void BaseData (GameObject unit, float sizeX, float sizeZ, SpellTarget spellTarget)
	{
		BaseData (unit, sizeX, sizeZ, spellTarget.unitType, spellTarget.relaType, 0, 0);
	}
	
	public void BaseData (GameObject unit, float sizeX, float sizeZ, bool[] uType, bool[] rType)
	{
		BaseData (unit, sizeX, sizeZ, uType, rType, 0, 0);
	}
	
	public void BaseData (GameObject unit, float sizeX, float sizeZ, SpellTarget spellTarget, int time)
	{
		// This overload uses a one-second interval.
		BaseData (unit, sizeX, sizeZ, spellTarget.unitType, spellTarget.relaType, time, 1);
	}
	
	public void BaseData (GameObject unit, float sizeX, float sizeZ, SpellTarget spellTarget, int time, float interval)
	{
		BaseData (unit, sizeX, sizeZ, spellTarget.unitType, spellTarget.relaType, time, interval);
	}
	
	public void BaseData (GameObject unit, float sizeX, float sizeZ, bool[] uType, bool[] rType, int time, float interval)
	{
		speller = unit;
		unitType = uType;
		relaType = rType;
		
		BoxCollider col = GetComponent<BoxCollider>();
		// The box is one unit tall and rests on the origin, sizeX by sizeZ wide.
		col.center = new Vector3 (0, 0.5f, 0);
		col.size = new Vector3 (sizeX, 1, sizeZ);
		col.isTrigger = true;
		
		if (time < 2)
			return;

		callTime = time;
		intervalTime = interval;
		runTime = Time.time;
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
				// The slot is cleared, not removed, so FitUnits can hold nulls that readers must
				// skip.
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
