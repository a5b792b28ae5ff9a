/*
 * Holds the hit logic of an attack that strikes units through a sphere collider. InitIronHorse
 * must run first: it stores the slow amounts and duration, then finds the owner's State two levels
 * up and that State's attack AI. SphereHitEffect damages the last unit the collider touched and
 * refreshes the slow on it through an IronHorseReduce.
 */
using UnityEngine;
using UnitSpace;

public class IronHorseUnit : MonoBehaviour
{
    private State state;
    private AI_Attack aiAttack;
    private float atkSpd;
    private float movSpd;
    private float delayTime;

    // Use this for initialization
    public void InitIronHorse(float atkSpdData, float movSpdData, float time)
    {
        atkSpd = atkSpdData;
        movSpd = movSpdData;
        delayTime = time;

        state = transform.parent.parent.GetComponent<State>();
        aiAttack = state.monoCtrl.AttackAI;
    }

    private void SphereHitEffect()
    {
        // With no attack AI there is no way to compute damage, so the hit is ignored.
        if (!aiAttack)
        {
            return;
        }
        ColliderSphereHit col = GetComponent<ColliderSphereHit>();
        State target = col.LastUnit.GetComponent<State>();
        float damage = aiAttack.AttackDamage(target);
        target.AttackDamage(state.gameObject, damage, DamageType.attack);

        // A target keeps at most one IronHorseReduce; it is added only when missing and is
        // refreshed on every hit.
        IronHorseReduce reduce = target.triggerCtrl.GetComponent<IronHorseReduce>();
        if (!reduce)
        {
            reduce = target.triggerCtrl.gameObject.AddComponent<IronHorseReduce>();
        }
        reduce.DelayTime(atkSpd, movSpd, delayTime);
    }
}
