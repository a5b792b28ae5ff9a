/*
 * Carries the player id, attack and delay for a BoomTrack missile. When it hits, it hands them to
 * a BoomTrackTarget on the target's trigger controller object, unless the target is gone or its
 * State reports IsUnrivaled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

public class BoomTrackFly : MonoBehaviour
{
    private int playerId;
    private int atk;
    private float delay;
    private DamageType damType;

    public void BaseData(int player, int atkData, float delayData)
    {
        atk = atkData;
        delay = delayData;
        playerId = player;
    }

    void BoomTrackDamage()
    {
        Missile missile = GetComponent<Missile>();
        if (missile.target)
        {
            State state = missile.target.GetComponent<State>();
            if (state.IsUnrivaled)
            {
                return;
            }

            BoomTrackTarget mono = state.triggerCtrl.gameObject.GetComponent<BoomTrackTarget>();
            if (!mono)
            {
                mono = state.triggerCtrl.gameObject.AddComponent<BoomTrackTarget>();

            }
            // An existing BoomTrackTarget is reused, so a later hit passes new values to the same
            // component.
            mono.BaseData("附骨晶鬼", playerId, delay, atk);
        }
    }
}
