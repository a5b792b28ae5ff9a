/*
 * Casts a horn spell that buffs the given unit and weakens nearby units, all for one shared
 * duration. On each cast it reloads the level's numbers, adds any SkillAddition bonus to the
 * duration and plays the chargeHorn effect on the owner's chest. It then gives the unit passed in
 * an attack-speed buff and a movement-speed buff. Next it configures one attack debuff as a
 * template, clones it onto every unit the owner finds in range under SkillInfo's target filters,
 * and destroys the template.
 */
using UnityEngine;

//冲锋号角
[RequireComponent(typeof(SpellTarget))]
[RequireComponent(typeof(SpellDeploy))]
[RequireComponent(typeof(SpellParms))]
public class ChargeHorn : MonoBehaviour
{
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;
	public string fileName = "HeroActive";
	public int desIndex = 95;
	
	public int maxParms = 4;
	
    /// <summary>
    /// addKey equals delayTimeKey, so the SkillAddition bonus lengthens the duration rather than
    /// raising a stat.
    /// </summary>
    public int addKey = 4;
	public int atkSpdKey = 0;
	public int[] atkSpdList = new int[] {10, 15, 20, 25, 30};
	private int atkSpd = 0;
	public int movSpdKey = 1;
	public int[] movSpdList = new int[] {100, 100, 100, 100, 100};
	private int movSpd = 0;
	public int rangeKey = 2;
	public int[] rangeList = new int[] {400, 400, 400, 400, 400};
	private int range = 0;
	public int atkKey = 3;
	public int[] atkList = new int[] {20, 25, 30, 35, 40};
	private int atk = 0;
	public int delayTimeKey = 4;
	public float[] delayTimeList = new float[] {5f, 5f, 5f, 5f, 5f};
	private float delayTime = 0;

	//法术施放特效
	public void SpellSpecialSkillEffect(GameObject unit)
	{
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        
        AssignSpeSkillParms();

        BuffInfo buffInfo;

        State state = unit.GetComponent<State>();

        // Level duration plus bonus; e.g. 5 seconds at any level plus whatever AddData returns for
        // slot 4.
        float delayData = delayTime;
        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition)
        {
            delayData += skillAddition.AddData(state, addKey);
        }

		Skill.EffectUnit(skillInfo.owner, "chargeHorn", "chest", false);
		GameObject curBuffObj = (GameObject)Instantiate(Resources.Load("BuffMagic/chargeHorn_atkSpd"));
		buffInfo = curBuffObj.GetComponent<BuffInfo>();
		SkillMagic mono = curBuffObj.GetComponent<SkillMagic>();
		if (mono)
		{
			// Runs only when the buff prefab carries SkillMagic, which is given the owner as
			// speller.
			mono.AddSpellerMagic(skillInfo.owner);
		}	
		buffInfo.data = atkSpd;
		buffInfo.isDelete = true;
		buffInfo.BaseData(unit, gameObject);
		state.AddUnitBuff(curBuffObj);
		// The buff sits on the State of the unit passed in, while its timing is started against
		// skillInfo.owner.
		buffInfo.DelayBuffTiming(skillInfo.owner, delayData);

		curBuffObj = (GameObject)Instantiate(Resources.Load("BuffMagic/chargeHorn_movSpd"));
		buffInfo = curBuffObj.GetComponent<BuffInfo>();
		buffInfo.data = movSpd;
		buffInfo.isDelete = true;
		state.AddUnitBuff(curBuffObj);
		buffInfo.DelayBuffTiming(skillInfo.owner, delayData);

		// This instance is only a template: it is configured once, never added to a State, and
		// cloned for each target below.
		GameObject curDeAtk = (GameObject)Instantiate(Resources.Load("BuffMagic/chargeHorn_atk"));
		buffInfo = curDeAtk.GetComponent<BuffInfo>();
		buffInfo.isPurge = true;
		buffInfo.isDelete = true;
		buffInfo.data = -atk;

		// The search is centred on the owner, not on the spell point, and uses the unit and
		// relation filters that AddSpecialInitiative copied into SkillInfo.
		GameObject[] units = Unit.GetRangeUnits(skillInfo.owner, skillInfo.owner.transform, range, skillInfo.unitType, skillInfo.relaType);
		foreach (GameObject fitUnit in units)
		{
			state = fitUnit.GetComponent<State>();
			// Each target gets a separate buff object with its own BuffInfo and timer.
			curBuffObj = (GameObject)Instantiate(curDeAtk);
			mono = curBuffObj.GetComponent<SkillMagic>();
			if (mono)
			{
				mono.AddTargetMagic(fitUnit);
			}
			buffInfo = curBuffObj.GetComponent<BuffInfo>();

			state.AddUnitBuff(curBuffObj);
			buffInfo.DelayBuffTiming(fitUnit, delayData);
		}
		// Destroyed after the loop because only the clones are attached to units; with nothing in
		// range it is simply discarded.
		Destroy(curDeAtk); 
	}

	//激活技能初效
	void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		AssignSpeSkillParms();
	}
	
    //转生技能
    void SubjoinParms(int level)
    {
        // Fixes the level so later calls to AssignSpeSkillParms ignore SkillInfo.parms.
        isSubjoin = true;
		curParms = level;
        subjoinParms = level;
    }
	
	//赋予技能
	void AssignSpeSkill()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if (!skillInfo.skillActive)
		{
			skillInfo.skillActive = gameObject;
			skillInfo.scriptName = GetType().Name;
		}

		if (!skillInfo.sprite)
		{
			// The untyped Load only checks that the icon exists before the typed Load fetches it
			// as a Sprite.
			if (Resources.Load("skillIcon/" + GetType().Name))
			{
				skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
			}
		}
		if (skillInfo.skillType == UnitSpace.SkillType.soul)
		{
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}

	//技能参数分配
	void AssignSpeSkillParms()
	{
		if (isSubjoin)
		{
			curParms = subjoinParms;
		}
		else
		{
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// Upper clamp only: level 6 becomes 4 and reads atkList[4] = 40 and atkSpdList[4] = 30,
		// while a negative level would throw.
		if (curParms > maxParms)
		{
			curParms = maxParms;
		}
		atk = atkList[curParms];
		atkSpd = atkSpdList[curParms];
		movSpd = movSpdList[curParms];
		range = rangeList[curParms];
		delayTime = delayTimeList[curParms];
	}

	void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		// Five slots for keys 0..4; every key here is distinct, so each slot is filled exactly
		// once.
		string[] keyData = new string[5];
		keyData[atkKey] = atk.ToString();
		keyData[atkSpdKey] = atkSpd.ToString();
		keyData[movSpdKey] = movSpd.ToString();
		keyData[rangeKey] = range.ToString();
		keyData[delayTimeKey] = delayTime.ToString();

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
		if (spellParms)
		{
			skillInfo.currParms = spellParms.levelParms[curParms];
		}

        string extraInfo = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            extraInfo = "◆ ";
        }
        // Appends to skillActiveDes, so repeated calls stack descriptions.
        skillInfo.skillActiveDes += extraInfo + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), keyData, fileName, desIndex.ToString());
	}
}
