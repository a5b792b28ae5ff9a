/*
 * Listens for the "DelayRestore" killer event on its TriggerCtrl. When it fires, the parent
 * State's buffList is searched for a buff named after this class. For the first match, the chance
 * is rolled against the speller's DelayRestoreMono. On success, a treatment missile carrying that
 * mono's HP and MP is sent using the dead unit's damage point. If no matching buff remains, the
 * event is unregistered and the component removed.
 */
using UnityEngine;

public class DelayRestoreHalo : MonoBehaviour {
    void Start() {
        TriggerCtrl trigger = GetComponent<TriggerCtrl>();
        trigger.AddEventString(ref trigger.killerEvent,"DelayRestore");
    }

    void DelayRestoreTrigger() {
        // "DelayRestoreHalo" is the same name DelayRestoreMono passes to BuffHalo.
        string name = GetType().Name;
        TriggerCtrl trigger = GetComponent<TriggerCtrl>();
        State state = transform.parent.GetComponent<State>();
        foreach (GameObject buff in state.buffList) {
            if (!buff)
                continue;
            if (buff.name == name) {
                BuffInfo buffInfo = buff.GetComponent<BuffInfo>();
                State attState = buffInfo.speller.GetComponent<State>();
                DelayRestoreMono mono = attState.triggerCtrl.GetComponent<DelayRestoreMono>();
                // Rate is a percentage compared with a roll from 0 to 99. A speller without a
                // DelayRestoreMono produces nothing.
                if (mono && mono.Rate > Random.Range(0, 100)) {
                    GameObject restoreMissile = Unit.CreateMissile("treatment", 3,0);
                    DelayRestoreUnit takeMono = restoreMissile.AddComponent<DelayRestoreUnit>();
                    takeMono.BaseData(mono.HP,mono.MP);
                    // The dead unit's damage point position goes to MissileFlyToUnit, with the
                    // speller given for the unit arguments.
                    state = trigger.deader.GetComponent<State>();
                    Unit.MissileFlyToUnit(buffInfo.speller, buffInfo.speller, restoreMissile, restoreMissile, state.damagePoint.position, "DelayRestore");
                }
                // Only the first matching buff is considered, whether or not the roll succeeded.
                return;
            }
        }
        // No matching buff means the halo no longer covers this unit, so it stops listening.
        trigger.RemoveEventString(ref trigger.killerEvent,"DelayRestore");
        Destroy(this);
    }
}
