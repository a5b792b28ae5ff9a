/*
 * Handles a missile form of the smash splash. At start it hooks the missile's attack-end event and
 * copies targeting, damage type, range and damage from the speller's SmashMono. Its trigger fills
 * a sphere around the missile's target with a SmashUnits damage component.
 */
using UnityEngine;
using UnitSpace;

public class SmashMissile : MonoBehaviour {

    private float range;
    private float damage;
    private DamageType damType;
    private GameObject speller;
    private GameObject source;
    private SkillType skillType;
    private DamageType damageType;
    private bool[] unitType;
	private bool[] relaType;

	void Start () {
		Missile missile = GetComponent<Missile>();
		missile.AddEventString( ref missile.atkEndEvent, "Smash");
		speller = missile.speller;
		// The speller must already have a SmashMono on its trigger controller. Range and damage
		// are copied once here, so later changes do not reach this missile.
		SmashMono script = speller.GetComponent<State>().triggerCtrl.GetComponent<SmashMono>();
		source = script.Source;
		SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = source.GetComponent<SpellTarget>();
		damageType = spellTarget.damageType;
		unitType = skillInfo.unitType;
		relaType = skillInfo.relaType;
		skillType = skillInfo.skillType;
		range = script.Range;
		damage = script.Damage;
	}

	void SmashTrigger()
	{
		Missile missile = GetComponent<Missile>();
		GameObject target = missile.target;
		Vector3 point = target.transform.position;
		GameObject smashUnits = UnitRange.FitUnitSphereFrame(missile.speller, point, range, unitType, relaType);
		SmashUnits skillEffect = smashUnits.AddComponent<SmashUnits>();
		skillEffect.BaseData(speller, missile.target, damage, damageType, skillType);
	}
	
}
