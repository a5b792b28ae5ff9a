/*
 * Carries one comet cast from the skill to its impact. BaseData has to run before Start, which
 * reads the source skill's SkillInfo. If the source has a SpellMissile, Start launches a missile
 * that carries the values in extraData and calls CometImpactMissle on arrival; otherwise it
 * resolves the impact at once. The impact builds a sphere frame at the point, attaches the comet
 * effect and a CometImpactUnit to it, and removes this component.
 */
using UnityEngine;

public class CometImpactMono : MonoBehaviour
{
    float range = 0;
    float data = 0;
    float stuneTime = 0;
    float delayTime = 0;
    float rate = 0;

    UnitSpace.SkillType skillType;
    bool[] unitType;
    bool[] relaType;
    GameObject curSource;
    GameObject speller;
    GameObject missile;

    void Start()
    {
        SkillInfo skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();

        SpellMissile mono = curSource.GetComponent<SpellMissile>();
        if (mono)
        {
            // A targeted missile starts from the spell point; an untargeted one starts from the
            // owner's position.
            if (mono.sm.isTarget)
            {
                skillInfo.missile = mono.MissilePoint(skillInfo.spellPoint);
            }
            else
            {
                skillInfo.missile = mono.MissilePoint(skillInfo.owner.transform.position);
            }
            skillInfo.missile.AddComponent<MissileFly>();
            Missile missile = skillInfo.missile.GetComponent<Missile>();
            missile.range = range;
            // Values are packed in this order and unpacked by index in CometImpactMissle, so the
            // two must stay in step.
            missile.extraData = new float[4];
            missile.extraData[0] = data;
            missile.extraData[1] = stuneTime;
            missile.extraData[2] = delayTime;
            missile.extraData[3] = rate;
            missile.SpellPointMissile(skillInfo.owner, skillInfo.spellPoint, gameObject, "CometImpactMissle");
        }
        else
        {
            CometImpactEffect(skillInfo.owner, skillInfo.spellPoint, range, data, stuneTime, delayTime, rate);
        }
    }

    void CometImpactMissle(GameObject missle)
    {
        Missile mono = missle.GetComponent<Missile>();
        // Skips the impact when the missile's speller no longer exists.
        if (!mono.speller)
        {
            return;
        }
        CometImpactEffect(mono.speller, mono.trackPoint, mono.range, mono.extraData[0], mono.extraData[1], mono.extraData[2], mono.extraData[3]);
    }

    public void BaseData(GameObject source, Vector3 point, float rangeData, float damage, float stune, float delay, float delayDam)
    {
        SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = source.GetComponent<SpellTarget>();
        unitType = spellTarget.unitType;
        relaType = spellTarget.relaType;
        skillType = skillInfo.skillType;
        curSource = source;
        range = rangeData;
        data = damage;
        stuneTime = stune;
        delayTime = delay;
        rate = delayDam;
    }

    private void CometImpactEffect(GameObject unit, Vector3 point, float rangeData, float damage, float stune, float delay, float rateData)
    {
        GameObject sphereFrame = UnitRange.FitUnitSphereFrame(unit, point, rangeData, unitType, relaType);
        GameObject effect = Skill.EffectOnPoint(point, "cometImpact");
        // Parenting the effect to the frame means it goes away with the frame.
        effect.transform.parent = sphereFrame.transform;

        CometImpactUnit mono = sphereFrame.AddComponent<CometImpactUnit>();
        mono.BaseData(unit, data, stuneTime, delayTime, rate, skillType);

        // Removes only this component, so the next cast adds a fresh one.
        Destroy(this);
    }
}
