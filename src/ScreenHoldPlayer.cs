/*
 * Holds one player's copies of every hold buff and the per-buff levels that choose each buff's
 * data entry. BaseData creates the buff objects from the names in Data.holdBuffs. ScreenHoldHit
 * then adds station levels into holdsLevel, PlayerFirendsMerge sums friendly players' holdsLevel
 * into mergeLevel, and AllHoldBuffLevel clamps mergeLevel into buffsLevel to set each
 * BuffInfo.data. Units inside the trigger are tracked in buffUnits, and HoldOccupy later shifts
 * one buff's level and queues a ScreenHoldReset to refresh those units.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpellTarget))]
public class ScreenHoldPlayer : MonoBehaviour 
{
	int playerId;
	Transform screenHold;

	bool[] unitType;
	bool[] relaType;

	#region HoldBuff
	GameObject[] holdBuffs;
	public int[] buffsLevel; 
	public int[] mergeLevel; 
	public int[] holdsLevel; 
	#endregion

	public List<GameObject> buffUnits = new List<GameObject>();
	public int PlayerId{set{playerId = value;}}

	public void BaseData(Transform thisT , int index , bool[] uType , bool[] rType)
	{
		screenHold = thisT;
		playerId = index;	
		unitType = uType;
		relaType = rType;

		CreateBuffsEffect();
	}

	public void PlayerHoldLevel(int buffIndex , int level)
	{
		holdsLevel[buffIndex] = holdsLevel[buffIndex] + level;
	}
	
	/// <summary>
	/// Every holder's holdsLevel must already hold its station totals. Whether this player's own
	/// levels are counted depends on what RelationState returns when i equals playerId.
	/// </summary>
	public void PlayerFirendsMerge()
	{
		ScreenHoldHit hit = GetComponent<ScreenHoldHit>();
		for(int i=0;i<hit.buffHold.Length;i++)
			if(UnitBuff.RelationState(playerId , i) == UnitSpace.RelaType.friend)
				for(int n=0;n<mergeLevel.Length;n++) mergeLevel[n] = mergeLevel[n] + hit.buffHold[i].holdsLevel[n];
	}

	public void HoldOccupy(int buffIndex , int level)
	{
		// Drops destroyed and nulled entries first, so the snapshot handed to ScreenHoldReset
		// holds only live units.
		CompressBuffs();

		mergeLevel[buffIndex] = mergeLevel[buffIndex] +  level;
		BuffInfo buffInfo = holdBuffs[buffIndex].GetComponent<BuffInfo>();

		// For example, with five dataList entries, a mergeLevel of 7 clamps to 4 and a mergeLevel
		// of -2 clamps to 0.
		buffsLevel[buffIndex] = mergeLevel[buffIndex];
		if(buffsLevel[buffIndex] < 0) buffsLevel[buffIndex] = 0;
		if(buffsLevel[buffIndex] > buffInfo.dataList.Length - 1) buffsLevel[buffIndex] = buffInfo.dataList.Length - 1;

		buffInfo.data = buffInfo.dataList[buffsLevel[buffIndex]];
		
		ScreenHoldReset holdReset = gameObject.AddComponent<ScreenHoldReset>();
		holdReset.buffInfo = buffInfo;
		
		// Copied into an array so that later changes to buffUnits do not alter the reset list.
		GameObject[] hold = new GameObject[buffUnits.Count];
		buffUnits.CopyTo(hold);
		holdReset.buffUnits = hold;
	}

	void CreateBuffsEffect()
	{
		int count = Data.holdBuffs.Length;
		holdsLevel = new int[count];
		mergeLevel = new int[count];
		buffsLevel = new int[count];
		
		holdBuffs = new GameObject[count];
		for(int i=0;i<count;i++)
		{
			holdBuffs[i] = (GameObject)Instantiate(Resources.Load("holdBuff/" + Data.holdBuffs[i]));
			// The name is the player index followed by the buff name.
			holdBuffs[i].name = playerId + Data.holdBuffs[i];
			holdBuffs[i].transform.parent = screenHold;
		}
	}

	public void AllHoldBuffLevel()
	{
		int count = Data.holdBuffs.Length;
		for(int i=0;i<count;i++)
		{
			BuffInfo buffInfo = holdBuffs[i].GetComponent<BuffInfo>();
			buffsLevel[i] = mergeLevel[i];
			if(buffsLevel[i] < 0) buffsLevel[i] = 0;
			if(buffsLevel[i] > buffInfo.dataList.Length - 1) buffsLevel[i] = buffInfo.dataList.Length - 1;
			buffInfo.data = buffInfo.dataList[buffsLevel[i]];
		}
	}

	#region HoldBuffUnit
	public void AddHoldBuffTarget(State state)
	{
		if(UnitBuff.AllowTarget(playerId , state , unitType , relaType))
		{
			AddHoldBuffsToUnit(state);
			AddHoldToUnit(state.gameObject);
		}
	}

	public void RemoveHoldBuffTarget(State state)
	{
		RemoveHoldBuffsToUnit(state);
		RemoveHoldToUnit(state.gameObject);
	}

	public string BuffDescribe(int buffIndex)
	{
		BuffInfo buffInfo = holdBuffs[buffIndex].GetComponent<BuffInfo>();
		return buffInfo.UploadPropertyDescribe();
	}

	void AddHoldToUnit(GameObject target)
	{
		// Reuses the first empty slot left by RemoveHoldToUnit, otherwise appends. For example,
		// with [A, null, B] the target goes to index 1, and with [A, B] it is appended at index 2.
		int index = 0;
		int free = -1;
		foreach(GameObject unit in buffUnits)
		{
			if(!unit)
			{
				if(free == -1) 
				{
					free = index;
					break;
				}
			}
			index++;
		}

		if(free == -1)
		{
			buffUnits.Add(target);
		}
		else 
		{
			buffUnits[free] = target;
		}
	}

	void RemoveHoldToUnit(GameObject target)
	{
		// Nulls the slot instead of removing it so that other indices stay put until CompressBuffs
		// runs.
		int index = buffUnits.IndexOf(target);
		if(index != -1) buffUnits[index] = null;
	}

	void AddHoldBuffsToUnit(State state)
	{
		// The buffs are applied later by the added ScreenHoldBuff in its own Start, which then
		// removes itself.
		ScreenHoldBuff holdAdd = gameObject.AddComponent<ScreenHoldBuff>();
		holdAdd.state = state;
		holdAdd.holdBuffs = holdBuffs;
	}

	void RemoveHoldBuffsToUnit(State state)
	{
		foreach(GameObject buff in holdBuffs) state.RemoveSelectBuff(buff);
	}
	
	void CompressBuffs()
	{
		List<GameObject> trees = new List<GameObject>();
		foreach(GameObject tree in buffUnits)
		{
			if(tree) trees.Add(tree);
		}
		buffUnits = trees;
	}
	#endregion
}
