/*
 * Damages the first living unit that a boat's hit sphere reports. It then plays a sinking effect
 * and destroys the boat, which is this object's parent, so each boat damages at most one unit.
 * Dead units are ignored and the boat keeps going.
 */
using UnityEngine;
using UnitSpace;

public class DragonBoatUnit : MonoBehaviour {
    GameObject speller;
    float data;
    DamageType damageType;
    SkillType skillType;

    void SphereHitEffect() {
        ColliderSphereHit sphereHit = GetComponent<ColliderSphereHit>();
        State hitState = sphereHit.LastUnit.GetComponent<State>();
        if (hitState.IsDead) {
            return;
        }
        hitState.SkillDamage(speller, data, damageType, skillType);
        Skill.EffectOnPoint(transform.position, "dragonBoatDeath", 2f);
        Destroy(transform.parent.gameObject);
    }

    public void BaseData(GameObject unit, float dam, DamageType damageT, SkillType skillT) {
        speller = unit;
        data = dam;
        damageType = damageT;
        skillType = skillT;
    }
}
