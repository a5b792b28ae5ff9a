/*
 * Hooks a missile whose shooter has an AnimalPowerMono. On start the component keeps itself only
 * if that AnimalPowerMono accepts the target, and then adds an attack-ready entry.
 * AnimalPowerTrigger counts the hit through EffectDone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

public class AnimalPowerMissile : MonoBehaviour
{
    private float def;
    private float delay;
    private bool toDone;

    private AnimalPowerMono mono;

    void Start()
    {
        Missile missile = GetComponent<Missile>();
        mono = missile.speller.GetComponent<State>().triggerCtrl.GetComponent<AnimalPowerMono>();
        toDone = mono.IsCanDone(missile.target);
        if (toDone)
        {
            missile.AddEventString(ref missile.atkReadyEvent, "AnimalPower");
        }
        else
        {
            Destroy(this);
        }
    }

    private void AnimalPowerTrigger()
    {
        if (mono)
        {
            Missile missile = GetComponent<Missile>();
            mono.EffectDone(missile.target);
        }
    }
}
