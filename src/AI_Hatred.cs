/*
 * Draws enemy aggression onto this unit whenever it begins an attack. Start hooks the attack-begin
 * event and reads the parent's hate level. The trigger then walks the enemies in the parent
 * State's search range and redirects each eligible one to attack this unit. An enemy keeps its
 * current target only if that target outranks this unit by hate level, or at equal level is the
 * nearer of the two.
 */
using UnityEngine;

public class AI_Hatred : MonoBehaviour
{
    private int hateLevel;
	
	void Start ()
    {
		TriggerCtrl mCtrl = GetComponent<TriggerCtrl>();
        mCtrl.AddEventString(ref mCtrl.atkBeginEvent, "HateAtkBegin");

        // Read once here, so the parent must carry an Action_Hatred, and later changes to its
        // hateLevel are not seen.
        hateLevel = transform.parent.GetComponent<Action_Hatred>().hateLevel;
	}
	
    // 单位攻击开始
	void HateAtkBeginTrigger()
    {
        State state = transform.parent.GetComponent<State>();
        // A unit that cannot itself be attacked draws no enemies.
        if (!UnitBase.IsCanBeAttack(state))
        {
            return;
        }

        foreach (Transform target in state.search.RangeEnemy)
        {
            if (!target)
            {
                continue;
            }
            // Enemies carrying Action_HatredNo ignore hate pulls.
            if (target.GetComponent<Action_HatredNo>())
            {
                continue;
            }

            State other = target.GetComponent<State>();
            if (!UnitBase.IsCanBeAttack(other))
            {
                continue;
            }
            
            UnitSpace.RelaType relaType = UnitBuff.RelationState(state.playerId, other.playerId);
            if (relaType != UnitSpace.RelaType.enemy)
            {
                continue;
            }

            // Enemies under no-order, returning or casting keep what they are doing.
            if (other.IsNoOrder)
            {
                continue;
            }
            if (other.IsReturn || other.IsSpell)
            {
                continue;
            }
            if (other.IsAttack)
            {
                // An enemy already hitting this unit is left alone. Example: with this unit at
                // level 3 and the current target at 2 the enemy switches; at 2 against 2 it
                // switches only if this object is nearer to it on the XZ plane; with this unit at
                // 2 and the target at 3 it stays.
                if (other.targetstate && other.targetstate != state)
                {
                    Action_Hatred mHate = other.targetstate.GetComponent<Action_Hatred>();
                    if (!mHate)
                    {
                        // A current target without Action_Hatred loses the enemy to this unit.
                        other.monoCtrl.AttackUnit(state.gameObject);
                    }
                    else if (hateLevel == mHate.hateLevel)
                    {
                        if (DataCount.DistanceAxisXZ(transform.position, target.position) 
                            < DataCount.DistanceAxisXZ(other.targetstate.transform.position, target.position))
                        {
                            other.monoCtrl.AttackUnit(state.gameObject);
                        }
                    }
                    else if (hateLevel > mHate.hateLevel)
                    {
                        other.monoCtrl.AttackUnit(state.gameObject);
                    }
                }
            }
            else
            {
                // An enemy that is not attacking is sent straight at this unit.
                other.monoCtrl.AttackUnit(state.gameObject);
            }
        }
    }
}
