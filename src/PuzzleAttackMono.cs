/*
 * Holds the values for the mirror's follow-up area. When the summon ends or dies, it builds a
 * sphere around the mirror, and a PuzzleAttackUnits component on that sphere damages and slows the
 * units inside.
 */
using UnityEngine;

public class PuzzleAttackMono : MonoBehaviour
{
    public float range;
    public float lastTime;
    public float data;
    public float atkSpd;
    public float movSpd;
    GameObject speller;
    SpellTarget spellTarget;
    UnitSpace.DamageType damageType;
    UnitSpace.SkillType skillType;

    void SummonDeath()
    {
        SpellEffect();
    }
    void SummonOver()
    {
        SpellEffect();
    }

    /// <summary>
    /// Both events lead here. The sphere is centred on the mirror's current position and filtered
    /// by the skill's SpellTarget.
    /// </summary>
    void SpellEffect()
    {
        GameObject effectRange = UnitRange.FitUnitSphereFrame(this.speller, speller.transform.position, this.range, this.spellTarget);
        PuzzleAttackUnits pau = effectRange.AddComponent<PuzzleAttackUnits>();
        pau.BaseData(speller, lastTime, data, atkSpd, movSpd, damageType, skillType);
    }


    public void BaseData(GameObject source, GameObject mirror, float rangeData, float lastData, float dataData, float atkSpdData, float movSpdData)
    {
        SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        this.spellTarget = source.GetComponent<SpellTarget>();
        // The mirror, not the caster, is stored as speller, so the mirror is the damage source.
        this.speller = mirror;
        this.skillType = skillInfo.skillType;
        this.damageType = this.spellTarget.damageType;

        this.range = rangeData;
        this.lastTime = lastData;
        this.data = dataData;
        this.atkSpd = atkSpdData;
        this.movSpd = movSpdData;
    }
}
