/*
 * Attached to a missile. Awake adds "LatentShoot" to the missile's attack-end events, and
 * LatentShootTrigger forwards the hit to the speller's LatentShootMono, when present, which ends
 * the empowered shot.
 */
using UnityEngine;

public class LatentShootMissile : MonoBehaviour
{
    private void Awake()
    {
        Missile missile = GetComponent<Missile>();
        missile.AddEventString(ref missile.atkEndEvent, "LatentShoot");
    }

    private void LatentShootTrigger()
    {
        Missile missile = GetComponent<Missile>();
        LatentShootMono latentMono = missile.speller.GetComponent<State>().triggerCtrl.GetComponent<LatentShootMono>();
        if (latentMono)
        {
            latentMono.LatentShootTrigger();
        }
    }
}
