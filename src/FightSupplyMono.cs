/*
 * Adds up the levels of every FightSupply registered on one unit and applies the total to the HP,
 * MP and AP pool slots. The list is rebuilt on each add or remove, and the component destroys
 * itself once the list is empty.
 */
using UnityEngine;

public class FightSupplyMono : MonoBehaviour {
	private System.Collections.Generic.List<FightSupply> fightSupplys = new System.Collections.Generic.List<FightSupply>();  
	
	private void PoolLevelUp(int level){
		// Pool levels change only when the local player's relation to this unit's owner is friend.
		if(UnitBuff.RelationState(Data.localPlayer.GetComponent<State>().playerId, transform.parent.GetComponent<State>().playerId)
                == UnitSpace.RelaType.friend){
			Data.meshManage.poolSlot.PoolHPLevelUp(level);
			Data.meshManage.poolSlot.PoolMPLevelUp(level);
			Data.meshManage.poolSlot.PoolAPLevelUp(level);
		}
	}
	
	public void AddSource(GameObject source, FightSupply mono){
		int sumLevel = 0;
		System.Collections.Generic.List<FightSupply> suppList = new System.Collections.Generic.List<FightSupply>();
		// The added supply goes first and is skipped in the loop, so re-adding it never counts it
		// twice, and destroyed entries are dropped. Example: levels 2 and 3 give a pool level of
		// 5.
		suppList.Add(mono);
		sumLevel += mono.Level;
		foreach(FightSupply unit in fightSupplys){
			if(unit && unit != mono){
				sumLevel += unit.Level;
				suppList.Add(unit);
			}
		}
		fightSupplys = suppList;
		PoolLevelUp(sumLevel);
	}
	
	public void RemoveSource(GameObject source){
		int sumLevel = 0;
		FightSupply supply = source.GetComponent<FightSupply>();
		System.Collections.Generic.List<FightSupply> suppList = new System.Collections.Generic.List<FightSupply>();
		foreach(FightSupply unit in fightSupplys){
			if(unit && unit != supply){
				sumLevel += unit.Level;
				suppList.Add(unit);
			}
		}
		fightSupplys = suppList;
		// This runs even when the list is empty, so the pools receive level 0 before the component
		// is destroyed.
		PoolLevelUp(sumLevel);
		if(suppList.Count == 0){
			Destroy(this);
		}
	}

}
