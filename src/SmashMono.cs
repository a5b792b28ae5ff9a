/*
 * Sits on a unit's trigger controller and adds splash damage to its attacks. Start hooks the
 * attack-end event; BaseData copies targeting and range from the Smash skill and keeps one timed
 * icon buff. Each trigger fills a sphere around the attacked unit with a SmashUnits component.
 * RemoveSmash unhooks the event and destroys this component.
 */
using UnityEngine;
using UnitSpace;

public class SmashMono : MonoBehaviour {
	private float range;
	private float delayTime;
	private GameObject atkBuff;
	private GameObject speller;
	private SkillType skillType;
    private DamageType damageType;
    private Smash smash;
    private bool[] unitType;
    private bool[] relaType;
	private TriggerCtrl triggerCtrl;

	void Start()
	{
		triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString( ref triggerCtrl.atkEndEvent, "Smash" ) ;
	}

	/// <summary>
	/// Valid only after BaseData has stored the Smash skill.
	/// </summary>
	public GameObject Source
	{
		get
		{
            return smash.gameObject;
		}
	}

	public float Range
	{
		get
		{
			return range;
		}
	}

	public float Damage
	{
		get
		{
			// Read through Smash.Damage so each hit uses the current bonus, while range stays
			// fixed at the last BaseData call.
			return smash.Damage;
		}
	}

	void SmashTrigger()
	{
		Vector3 point = triggerCtrl.attacked.transform.position;
		GameObject smashUnits = UnitRange.FitUnitSphereFrame(speller, point, range, unitType, relaType);
		SmashUnits skillEffect = smashUnits.AddComponent<SmashUnits>();
		skillEffect.BaseData( speller, triggerCtrl.attacked, smash.Damage, damageType, skillType );
	}

    public void BaseData(GameObject unit, Smash mono)
    {
        SkillInfo skillInfo = mono.transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = mono.GetComponent<SpellTarget>();
        unitType = skillInfo.unitType;
        relaType = skillInfo.relaType;
        skillType = skillInfo.skillType;
        damageType = spellTarget.damageType;
        speller = unit;
        smash = mono;
        range = mono.Range;
        delayTime = mono.DelayTime;
        State state = transform.parent.GetComponent<State>();
        // The icon buff is built only once and gets a SmashBuff component whose handler calls
        // RemoveSmash; after that it is only retimed.
        if (!atkBuff)
        {
            atkBuff = Instantiate(Resources.Load("BuffMagic/smash_icon"), transform.position, transform.rotation) as GameObject;
            atkBuff.transform.parent = transform;
            atkBuff.AddComponent<SmashBuff>();
            BuffInfo buffInfo = atkBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(unit, mono.gameObject);
            SkillMagic skillMagic = atkBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(state.gameObject);
            }
            buffInfo.isDelete = true;
            state.AddUnitBuff(atkBuff);
        }
        // Runs on every cast, extending the icon buff by the skill's delayTime.
        atkBuff.GetComponent<BuffInfo>().DelayBuffTiming(speller, delayTime);
    }

    public void RemoveSmashBuff(GameObject removeSkill)
    {
        // Another Smash skill may have configured this component last; only the removal of that
        // skill deletes the buff.
        if (smash.gameObject != removeSkill)
        {
            return;
        }
        State state = transform.parent.GetComponent<State>();
        state.DeleteSelectBuff(atkBuff);
    }

    public void RemoveSmash()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        // Unhooking before destroying stops the attack-end event from naming a handler on a
        // removed component.
        triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "Smash");
        Destroy(this);
    }
}
