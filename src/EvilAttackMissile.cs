/*
 * Makes a cursed unit's missile hurt the unit that fired it. Start copies damage data from the
 * shooter's EvilAttackUnit and registers EvilAttack on the missile's attack-end event; it
 * registers nothing when the shooter has no curse. EvilAttackTrigger then damages the shooter,
 * with the missile's target as the source.
 */
using UnityEngine;
using UnitSpace;

public class EvilAttackMissile : MonoBehaviour {
    float damage;
	SkillType skillType;
	DamageType damageType;
	
	void Start () {
		Missile mssile = GetComponent<Missile>();
		EvilAttackUnit evilUnit = mssile.speller.GetComponent<State>().triggerCtrl.GetComponent<EvilAttackUnit>();
		if (!evilUnit) {
			return;
		}
		mssile.AddEventString(ref mssile.atkEndEvent, "EvilAttack");
		damage = evilUnit.Damage;
		skillType = evilUnit.SkillType;
		damageType = evilUnit.DamageType;
	}
	
	void EvilAttackTrigger() {
		Missile missile = GetComponent<Missile>();
		State spellerState = missile.speller.GetComponent<State>();
        spellerState.SkillDamage(missile.target, damage, damageType, skillType); 
		Skill.EffectUnit(spellerState.gameObject, "evilAttacktarget", 1.5f, "chest", true);
	}
}
