/*
 * A trigger volume that routes units entering or leaving it to one ScreenHoldPlayer per player,
 * and feeds those holders the levels of the stations registered through Station. Start creates the
 * holders and hands each one this object's SpellTarget filters. Begin runs after Start: it adds
 * each station's hold level to its owner, merges the levels of friendly players, turns the totals
 * into buff data levels, and then enables the BoxCollider so that triggers start reaching the
 * holders.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpellTarget))]
public class ScreenHoldHit : MonoBehaviour 
{
	bool[] unitType;
	bool[] relaType;

	public ScreenHoldPlayer[] buffHold;
	public List<GameObject> station = new List<GameObject>();

	void Awake()
	{
		Data.holdHit = this;
	}

	void Start () 
	{
		SpellTarget spTarget = GetComponent<SpellTarget>();
		unitType = spTarget.unitType;
		relaType = spTarget.relaType;		
		
		buffHold = new ScreenHoldPlayer[Unit.playerTeam.playerSet.Length];
		for(int i=0;i<buffHold.Length;i++)
		{
			buffHold[i] = gameObject.AddComponent<ScreenHoldPlayer>();
			buffHold[i].BaseData(transform , i , unitType , relaType);
		}
	}

	public void Begin()
	{
		foreach(GameObject g in station)
		{
			State s = g.GetComponent<State>();
			StationState station = g.GetComponent<StationState>();
			buffHold[s.playerId].PlayerHoldLevel(station.buffIndex , station.holdLevel);
		}
		// All merges finish before any level is applied, because each merge reads the other
		// holders' holdsLevel totals that the station loop built.
		for(int i=0;i<buffHold.Length;i++) buffHold[i].PlayerFirendsMerge();
		for(int i=0;i<buffHold.Length;i++) buffHold[i].AllHoldBuffLevel();

		GetComponent<BoxCollider>().enabled = true; 
	}

	public void Station(GameObject hold)
	{
		station.Add(hold);
	}

	public void ResetBuffIndex(int playerId , int buffIndex , int level)
	{
		buffHold[playerId].HoldOccupy(buffIndex , level);
	}

	public string HoldBuffDescribe(int playerId , int buffIndex)
	{
		return buffHold[playerId].BuffDescribe(buffIndex);
	}

	void OnTriggerEnter(Collider other)
	{
		// Exit only checks for a State, while enter also requires UnitBase.IsUnit.
		if(!UnitBase.IsUnit(other.gameObject)) return;
		State state = other.GetComponent<State>();

		// playerId indexes buffHold directly, so it must be below the playerSet length used in
		// Start.
		buffHold[state.playerId].AddHoldBuffTarget(state);
	}
	void OnTriggerExit(Collider other)
	{
		State state = other.GetComponent<State>();
		if(!state) return;
		buffHold[state.playerId].RemoveHoldBuffTarget(state);
	}
}
