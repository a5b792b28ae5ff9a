/*
 * Carries the HP and MP amounts on a restore missile. DelayRestore, named in the MissileFlyToUnit
 * call, restores both to the missile's target, and does nothing if the target is missing or dead.
 */
using UnityEngine;

public class DelayRestoreUnit : MonoBehaviour {
    public float hp;
    public float mp;

    public void BaseData(float hpData,float mpData) {
        hp = hpData;
        mp = mpData;
    }
    void DelayRestore() {
        Missile missile = GetComponent<Missile>();
        if (missile.target) {
            State state = missile.target.GetComponent<State>();
            if (!state.IsDead) {
                state.AddHP(hp);
                state.AddMP(mp);
            }
        }
    }
}
