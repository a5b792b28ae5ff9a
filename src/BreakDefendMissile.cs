/*
 * Lets a missile apply the speller's armor break. At start it asks the speller's BreakDefendMono
 * whether the target qualifies. If it does, the component registers on the missile's attack-ready
 * event with the break and delay values copied at that moment; otherwise it removes itself.
 */
using UnityEngine;


public class BreakDefendMissile : MonoBehaviour
{
    private float def;
    private float delay;

    bool toDone;

    private void Start()
    {
        Missile missile = GetComponent<Missile>();
        BreakDefendMono mono = missile.speller.GetComponent<State>().triggerCtrl.GetComponent<BreakDefendMono>();

        toDone = mono.IsCanDone(missile.target);

        if (toDone)
        {
            missile.AddEventString(ref missile.atkReadyEvent, "BreakDefend");

            def = mono.Defend;
            delay = mono.Delay;
        }
        else
        {
            Destroy(this);
        }
    }

    private void BreakDefendTrigger()
    {
        Missile missile = GetComponent<Missile>();

        UnitBuff.DefendUnit(missile.target, def, delay);
    }
}
