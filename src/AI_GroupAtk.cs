/*
 * When this unit locks onto a target, it sends nearby allied hero-controlled units to attack that
 * same target. Start registers the trigger name on the TriggerCtrl's lock-target event. The
 * trigger reads the parent unit's State, walks its search-range list and gives each qualifying
 * helper an AttackUnit order through that helper's monoCtrl. Helpers join only while the locked
 * target stays near this unit's return location.
 */
using UnityEngine;

public class AI_GroupAtk : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        TriggerCtrl mCtrl = GetComponent<TriggerCtrl>();
        // The registered name is the trigger method's name without its Trigger suffix, so rename
        // both together.
        mCtrl.AddEventString(ref mCtrl.lockTagetEvent, "AI_GroupAtk");
    }
	
	// Trigger是否采集到目标点或目标单位
	void AI_GroupAtkTrigger()
	{
		State state = transform.parent.GetComponent<State>();

        // Outcast units and units not under hero control never call for help.
        if(state.IsOutcast)
        {
            return;
        }
        if (state.ctrlType != UnitSpace.CtrlType.hero_ctrl)
        {
            return;
        }

        foreach(GameObject unit in state.search.rangeUnits)
        {
            // The null check drops destroyed objects still in the list, and the calling unit
            // itself is excluded.
            if(unit && unit != transform.parent.gameObject)
            {
                State mState = unit.GetComponent<State>();
                // Units heading back to their return location are left alone.
                if (mState.IsReturn)
                {
                    continue;
                }

                if (mState.ctrlType == UnitSpace.CtrlType.hero_ctrl)
                {
                    // Only the friend relation recruits a unit; any other relation falls through
                    // the switch with no order given.
                    UnitSpace.RelaType disPower = UnitBuff.RelationState(state.playerId, mState.playerId);
                    float icd;

                    switch (disPower)
                    {
                        case UnitSpace.RelaType.friend:

                            // A helper that already has a target, or that cannot attack or move,
                            // keeps its current behaviour.
                            if (mState.target == null &&
                                !mState.IsNoAtk && !mState.IsNoMove)
                            {
                                // The distance is measured from this unit's returnLoc to the
                                // locked target. Example: if returnLoc is 5 away, the helper joins
                                // only when 5 is below YardToRange(FOLLOW_UP_RANGE + atkRange), so
                                // a target drawn far from that spot is not chased.
                                icd = Vector3.Distance(state.returnLoc, state.triggerCtrl.lockTaget.transform.position);
                                if (icd < Data.YardToRange(Data.FOLLOW_UP_RANGE + state.atkRange))
                                {
                                    if (!mState.target)
                                    {
                                        mState.monoCtrl.AttackUnit(state.triggerCtrl.lockTaget);
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                continue;
                            }
                            break;

                    }
                }
                else
                {
                    continue;
                }
            }
        }
    }
}
