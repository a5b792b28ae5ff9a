/*
 * For each unit the rebound sphere hits, the parent missile's damage drops by rate. That unit
 * takes the reduced damage unless it is the missile's own target; for example, 100 at rate 0.2
 * deals 80, then 64.
 */
using UnityEngine;

public class ReboundUnit : MonoBehaviour
{
    float rate;
    public float Rate
    {
        set
        {
            rate = value;
        }
    }
    void SphereHitEffect()
    {
        Missile missile = transform.parent.GetComponent<Missile>();
        if (!missile.target || !missile.speller)
            return;
        ColliderSphereHit csh = GetComponent<ColliderSphereHit>();

        missile.damValue *= 1 - rate;
        if (csh.LastUnit != missile.target)
        {
            State state = csh.LastUnit.GetComponent<State>();
            state.DamageTarget(missile.speller, missile.damValue, missile.damageType);
        }
    }

}
