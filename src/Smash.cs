/*
 * Defines a skill that adds a splash to the caster's attacks. Casting refreshes the level values
 * and passes this component to a SmashMono on the caster's trigger controller; that SmashMono adds
 * a timed icon buff and deals area damage around each attacked unit. Level values come from
 * five-entry tables indexed by the clamped level, and the description is built from the same
 * values. RemoveSpecialInitiative asks the SmashMono to drop the buff when this skill is removed.
 */
using UnityEngine;
using UnitSpace;

//冲刨
public class Smash : MonoBehaviour {

	public string fileName = "UnitActive";
	/// <summary>
	/// The last index of the five-entry lists; AssignSpeSkillParms clamps the level against it.
	/// </summary>
	public int maxParms = 4;
    public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public int desIndex = 1;
	/// <summary>
	/// Key passed to SkillAddition.AddData when the Damage property is read.
	/// </summary>
	public int addKey = 1;

	public int rangeKey = 0;
	public float[] rangeList = { 225, 225, 225, 225, 225 };

	public int damageKey = 1;
	/// <summary>
	/// Indexed by the clamped level; level 2 gives 80 base damage.
	/// </summary>
	public float[] damageList = { 40, 60, 80, 100, 120 };

	public int delayTimeKey = 2;
	public float[] delayTimeList = { 8, 8, 8, 8, 8 };

	private float range;
	private float damage;
	private float delayTime;

	public void SpellSpecialSkillEffect( GameObject unit )
	{
        // Refreshed before each cast so the SmashMono copies current range and duration values.
        AssignSpeSkillParms();

		State state = unit.GetComponent<State>();
        SmashMono smashMono = state.triggerCtrl.GetComponent<SmashMono>();
		// There is one SmashMono per trigger controller, created on the first cast; BaseData
		// reconfigures it and refreshes the buff timer on every cast.
		if (!smashMono) {
			smashMono = state.triggerCtrl.gameObject.AddComponent<SmashMono>();
		}
		smashMono.BaseData(unit, this);
	}

	void AddSpecialInitiative( GameObject unit )
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
        AssignSpeSkillParms();
	}

	void RemoveSpecialInitiative(GameObject unit)
	{
		State state = unit.GetComponent<State>();
        SmashMono smashMono = state.triggerCtrl.GetComponent<SmashMono>();
		if (smashMono) {
			// The SmashMono ignores this request unless this same skill object was the last one to
			// configure it.
			smashMono.RemoveSmashBuff(gameObject);
		}
	}

	void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}

	void AssignSpeSkill()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if ( !skillInfo.skillActive )
		{
			skillInfo.skillActive = gameObject ;
			skillInfo.scriptName = GetType().Name;
		}
		if (!skillInfo.sprite)
		{
			if (Resources.Load("skillIcon/" + GetType().Name))
			{ 
				skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
			}
		}
		if ( skillInfo.skillType == SkillType.soul )
		{
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}

	void AssignSpeSkillParms()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if (isSubjoin) {
			curParms = subjoinParms;
		} else {
			curParms = skillInfo.parms;
		}
        // Only the upper bound is clamped; a stored level of 9 becomes 4 and selects damage 120,
        // range 225 and delay 8.
        if (curParms > maxParms)
            curParms = maxParms;
        damage = damageList[curParms];
		range = rangeList[curParms];
		delayTime = delayTimeList[curParms];
	}

	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		// Slots are filled by key, so the array reads range, damage, delay, for example {225, 40,
		// 8} at level 0.
		string[] iniDes = new string[3];
		iniDes[damageKey] = damage.ToString();
		iniDes[rangeKey] = range.ToString();
		iniDes[delayTimeKey] = delayTime.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
		if (spellParms) {
			skillInfo.currParms = spellParms.levelParms[curParms];
		}
		string oracle = string.Empty;
		if (GetComponent<SkillOracle>()) {
			oracle = "◆ ";
		}
		skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), iniDes, fileName, desIndex.ToString());
	}

    public float Damage
    {
        get 
        {
            float damage = this.damage;
            SkillAddition skillAddition = GetComponent<SkillAddition>();
            if (skillAddition)
            {
                SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
                // The bonus depends on the owner's current State, so the value is recomputed on
                // every read, and SmashMono reads it at each hit.
                damage += skillAddition.AddData(skillInfo.owner.GetComponent<State>(), addKey);
            }
            return damage;
        }
    }

    public float Range
    {
        get
        {
            return range;
        }
    }

    public float DelayTime
    {
        get
        {
            return delayTime;
        }
    }

}
