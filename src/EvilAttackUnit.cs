/*
 * Curses the parent unit so that it takes damage from the caster each time it finishes an attack.
 * BaseData fills the damage data, creates the icon buff once, and lengthens the buff only when the
 * new duration is longer. Start hooks EvilAttack into the trigger controller's attack-end list.
 * RemoveEvilAttack unhooks it and removes the component, and the buff's removal calls it through
 * EvilAttackBuff. EvilAttackMissile reads the read-only properties for ranged attacks.
 */
using UnityEngine;
using UnitSpace;

public class EvilAttackUnit : MonoBehaviour {
	GameObject speller;
    GameObject evilBuff;
	float damage;
	SkillType skillType;
	DamageType damageType;
	State state;

    public float Damage {
        get { return damage; }
    }

    public SkillType SkillType {
        get { return skillType; }
    }

    public DamageType DamageType {
        get { return damageType; }
    }

    void Start() {
        TriggerCtrl trigCtrl = GetComponent<TriggerCtrl>();
        trigCtrl.AddEventString(ref trigCtrl.atkEndEvent, "EvilAttack");
    }

	void EvilAttackTrigger () {
        // state is set by BaseData, so this needs BaseData to have run before the first attack
        // ends.
        state.SkillDamage(speller, damage, damageType, skillType);
        Skill.EffectUnit(state.gameObject, "evilAttacktarget", 1.5f, "chest", true);
	}
	
	public void BaseData(GameObject source, float lawData, float dataData) {
		SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
		state = transform.parent.GetComponent<State>();
		speller = skillInfo.owner;
		skillType = skillInfo.skillType;
		damageType = source.GetComponent<SpellTarget>().damageType;
		// Damage and types are overwritten on every call, so the latest cast sets the curse's
		// strength.
		damage = dataData;
		
		BuffInfo buffInfo;
		if (!evilBuff) {
            evilBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/evilAttack_icon"));
            evilBuff.AddComponent<EvilAttackBuff>();
            buffInfo = evilBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(skillInfo.owner, source);
			SkillMagic skillMagic = evilBuff.GetComponent<SkillMagic>();
			if (skillMagic) {
				skillMagic.AddTargetMagic(transform.parent.gameObject);
			}
			state.AddUnitBuff(evilBuff);
		}
		else { 
           	buffInfo = evilBuff.GetComponent<BuffInfo>();
		}
		
		// The duration is updated only when the new duration is longer: with 5 s left, a new 8 s
		// updates it, but with 10 s left it stays.
		if (lawData > buffInfo.TimeValue) {
	        buffInfo.DelayBuffTiming(transform.parent.gameObject, lawData);
		}
	}
    
    public void RemoveEvilAttack () {
        TriggerCtrl trigCtrl = GetComponent<TriggerCtrl>();
        trigCtrl.RemoveEventString(ref trigCtrl.atkEndEvent, "EvilAttack");
		Destroy(this);
	}
}
