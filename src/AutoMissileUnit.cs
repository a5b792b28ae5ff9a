/*
 * Holds the data for one shot and applies its hit. BaseData takes the source skill object, target,
 * count, damage and rate. It also reads the damage type from the source's SpellTarget and the
 * owner and skill type from the SkillInfo on the source's parent. OrderBallEffect runs either
 * directly or through the OrderBallMissle missile callback. It places an "OrderBall" effect at the
 * target's chest, spawns a jump-frame sphere collider carrying the shot's data, and damages the
 * target.
 */
using UnityEngine;
using UnitSpace;

public class AutoMissileUnit : MonoBehaviour {
    private int time;
    private GameObject speller;
    private GameObject target;
    //以下用做返还
    private GameObject curSource;
    private float damage;
    private float rate;
    private SkillType skillType;
    private DamageType damageType;
    private SpellTarget spellTarget;

    /// <summary>
    /// Callback name matching the string AutoMissileMono gives the missile; it only forwards.
    /// </summary>
    public void OrderBallMissle() {
        OrderBallEffect();
    }

    public void OrderBallEffect() {
        GameObject tarPoint = Skill.EffectUnitPoint(target, "OrderBall", "chest");
        SpellTarget spell = curSource.GetComponent<SpellTarget>();
        // The collider is positioned at the effect point and parented to it during setup.
        // Afterwards it is moved under the Effect's OnBecame transform.
        GameObject col2 = Instantiate(Resources.Load("BuffCollider/colliderSphereJumpFrame")) as GameObject;
        col2.transform.position = tarPoint.transform.position;
        col2.transform.parent = tarPoint.transform;
        ColliderSphereFit sphereF = col2.GetComponent<ColliderSphereFit>();
        sphereF.BaseData(speller, 225, spell);
        ColliderSphereJumpFrame jump = col2.GetComponent<ColliderSphereJumpFrame>();
        // time holds the count given to BaseData and is passed to the jump collider with the
        // target and effect point.
        jump.BaseData(target, tarPoint, time, 6f);
        AutoMissileJump missileJump = col2.AddComponent<AutoMissileJump>();
        // AutoMissileJump on the collider gets the source, damage and rate.
        missileJump.BaseData(curSource, damage,rate);
        col2.transform.parent = tarPoint.GetComponent<Effect>().OnBecame;
        // The target is damaged directly on every call, separately from anything the collider
        // does.
        target.GetComponent<State>().SkillDamage(speller, damage, damageType, skillType);
    }

    public void BaseData(GameObject source, GameObject spellTarget,int count, float data, float rData) {
        SkillInfo info = source.transform.parent.GetComponent<SkillInfo>();
        damageType = source.GetComponent<SpellTarget>().damageType;
        skillType = info.skillType;
        this.curSource = source;
        speller = info.owner;
        target = spellTarget;
        time = count;
        damage = data;
        rate = rData;
    }
}
