/*
 * Runs one flame bomb cast. Start either launches a missile, giving it this object and the method
 * name FlameBombMissle, or, without a SpellMissile, applies the blast at once through SpellEffect.
 * BaseData must be called right after AddComponent, before Start runs, because Start reads skill
 * and speller. SpellEffect places the visual and an area frame and passes the damage numbers to a
 * FlameBombUnits on that frame.
 */
using UnityEngine;
using UnitSpace;

public class FlameBombMono : MonoBehaviour
{
    float damage;
    float range;
    float delay;
    float damageDelay;

	GameObject skill;
	GameObject speller;

	SkillInfo skillInfo = null;
	SkillType skillType;
	SpellTarget spellTarget = null;

    void Start()
    {
		spellTarget = skill.GetComponent<SpellTarget>();
		skillInfo = skill.transform.parent.GetComponent<SkillInfo>();
		skillType = skillInfo.skillType;
		SpellMissile spellmissile = skill.GetComponent<SpellMissile>();
        if (spellmissile)
        {
            // With isTarget set, the missile point is computed from the spell point; otherwise it
            // is computed from the caster's position.
            if (spellmissile.sm.isTarget)
                skillInfo.missile = spellmissile.MissilePoint(skillInfo.spellPoint);
            else
                skillInfo.missile = spellmissile.MissilePoint(speller.transform.position);

			skillInfo.missile.AddComponent<MissileFly>();

			Missile missile = skillInfo.missile.GetComponent<Missile>();
            missile.SpellPointMissile (skillInfo.owner, skillInfo.spellPoint, this.gameObject, "FlameBombMissle");
        }
        else
            SpellEffect(speller, skillInfo.spellPoint, range);

    }

    public void BaseData(GameObject source, GameObject unit, float damData,float rangeData, float delayTime, float damDelay)
    {
		skill = source;
        speller = unit;
        damage = damData;
        range = rangeData;
        delay = delayTime;
        damageDelay = damDelay;
    }
       
	
	void FlameBombMissle(GameObject missle)
    {
        Missile missileInfo = missle.GetComponent<Missile>();
		
		// A missile whose speller is gone produces no blast.
		if (!missileInfo.speller)
			return;
		
        SpellEffect(missileInfo.speller, missileInfo.trackPoint, missileInfo.range);
	}

	void SpellEffect(GameObject speller, Vector3 point, float effectRange)
    {		
		// Create skill point effect
        GameObject eff = Skill.EffectOnPoint(point, "flameBombRect");
		
		// The frame is built from the stored range and delay, and spellTarget decides which units
		// count.
		GameObject colli = UnitRange.FitUnitSphereFrame (speller, point, 
            range, delay, spellTarget);

		FlameBombUnits mono = colli.AddComponent<FlameBombUnits> ();
        mono.BaseData(speller, eff, damage, damageDelay, skillType,spellTarget.damageType);
	}
}
