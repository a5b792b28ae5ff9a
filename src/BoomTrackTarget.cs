/*
 * On the first BaseData call, summons one unit at the parent unit's front point, turns it toward
 * that parent at the point's height, and orders it to attack the parent after one second. Each
 * later call grows the same summon and resets its delay instead. Every call adds attack-based
 * bonuses to it.
 */
using UnityEngine;

public class BoomTrackTarget : MonoBehaviour
{
    private GameObject summoned;
    private float scale;

    public void BaseData(string unit, int playerId, float delay, int atk)
    {
        if (!summoned)
        {
            State state = transform.parent.GetComponent<State>();
            Transform frontPoint = Unit.FindBuffPoint(state, "front");

            summoned = Unit.SummonNormal(unit, playerId, frontPoint.position, 0, delay);
            summoned.transform.LookAt(new Vector3(state.transform.position.x, frontPoint.transform.position.y, state.transform.position.z));
            summoned.transform.parent = frontPoint;
            summoned.AddComponent<Action_HatredNo>();

            BoomTrackUnit boomTrackUnit = summoned.AddComponent<BoomTrackUnit>();
            boomTrackUnit.OrderAttack(state.gameObject, 1);
            // Stores the starting scale so later calls can grow it from there in steps of 0.1.
            scale = summoned.transform.localScale.x;
        }
        else
        {
            scale += 0.1f;
            Unit.UnitScale(summoned, scale, delay * 2);
            SummonUnit summonUnit = summoned.GetComponent<SummonUnit>();
            summonUnit.DelayTime = delay;
        }


        // Runs on both branches. With atk 10 the summon receives 30 and 10.
        Unit.SummonedAddition(summoned, atk * 3, atk, 0, 0, 0);
    }


}
