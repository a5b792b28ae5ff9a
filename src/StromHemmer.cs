/*
 * Defines a targeted strike that deals damage and stuns, either directly or through a missile.
 * When a SpellMissile component is present, casting launches a missile that calls
 * StromHemmerMissle on arrival; otherwise the effect is applied at once to the skill's spell
 * target. AssignSpeSkillLevel sets the level values and also writes the cast distance into the
 * SpellParms level entry. The cast path uses those cached values.
 */
using UnityEngine;
using UnitSpace;

//风暴之锤
public class StromHemmer : MonoBehaviour {

	public string fileName = "UnitActive";
	public int desIndex = 3;
	public int addKey = 1;

	public int maxParms = 4;
    public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;

	public int distanceKey = 0;
	public int[] distanceList = { 400, 400, 400, 400, 400 };

	public int dataKey = 1;
	/// <summary>
	/// Base damage per level; the SkillAddition bonus for addKey is added at the moment of impact.
	/// </summary>
	public int[] dataList = { 75, 125, 175, 225, 275 };

	public int stuneKey = 2;
	public int[] stuneList = { 2, 2, 2, 2, 2 };

    private int distance;
    private int data;
    private int stune;

	public void SpellSpecialSkillEffect( GameObject unit )
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellMissile missle = GetComponent<SpellMissile>();
		if (missle)
		{
			// The missile is aimed at the spell target's State when the missile settings are
			// targeted, otherwise at the caster's own State.
			if (missle.sm.isTarget) {
				skillInfo.missile = missle.MissileUnit(skillInfo.spellTarget.GetComponent<State>());
			} else {
				skillInfo.missile = missle.MissileUnit(unit.GetComponent<State>());
			}
			skillInfo.missile.AddComponent<MissileFly>();
			Missile missile = skillInfo.missile.GetComponent<Missile>();
			// The callback name passed here is the same string as the method name below.
			missile.SpellUnitMissile(skillInfo.owner, skillInfo.spellTarget, gameObject, "StromHemmerMissle"); 
		} else {
			StromHemmerEffect(unit, skillInfo.spellTarget, null); 
		}
	}

	void StromHemmerMissle(GameObject missle)
	{
		Missile missile = missle.GetComponent<Missile>();
		// The speller or the target may have been destroyed while the missile was in flight; in
		// that case nothing is applied.
		if (!missile.speller || !missile.target) {
			return;	
		}
		StromHemmerEffect(missile.speller, missile.target, missile);
	}

	void StromHemmerEffect(GameObject speller, GameObject target, Missile missile)
	{
		// Example: level 1 gives 125 damage plus any addition, followed by a stun with value 2.
		float damage = data;
		SkillAddition skillAddition = GetComponent<SkillAddition>();
		if (skillAddition) {
			damage += skillAddition.AddData(speller.GetComponent<State>(), addKey);
		}
		State state = target.GetComponent<State>();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		state.SkillDamage(speller, damage, spellTarget.damageType, skillInfo.skillType);
		UnitBuff.StuneUnit(speller, target, stune, spellTarget); 
		if (missile)
		{
			// With a missile, its end effects run against the unit that was hit; without one, the
			// target is written back to skillInfo.spellTarget.
			if (missile.EndEffect.Length > 0)
			{	
				missile.spellTarget = target;
				missile.TriggerMethod(missile.EndEffect);
			}
		}
		else
		{
			skillInfo.spellTarget = target;
		}
	}

	void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		AssignSpeSkillLevel();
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

	void AssignSpeSkillLevel()
	{
		if (isSubjoin) {
			curParms = subjoinParms;
		} else {
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// Only the upper bound is clamped, so the stored level must not be negative.
		if (curParms > maxParms) {
			curParms = maxParms;
		}
        data = dataList[curParms];
        distance = distanceList[curParms];
		stune = stuneList[curParms];
		// Unlike the description path, this requires a SpellParms component with an entry for the
		// clamped level.
		SpellParms spellParms = GetComponent<SpellParms>();
		spellParms.levelParms[curParms].distance = distance;
	}

	void UploadSpeSkillIniDes()
	{
        AssignSpeSkillLevel();
		// Slots are filled by key, so the array reads distance, damage, stun, for example {400,
		// 75, 2} at level 0.
		string[] iniDes = new string[3];
		iniDes[distanceKey] = distance.ToString();
		iniDes[dataKey] = data.ToString();
		iniDes[stuneKey] = stune.ToString();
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
}
