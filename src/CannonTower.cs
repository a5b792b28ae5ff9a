/*
 * Summons a tower at the spell point for a set time and gives its attacks a chance to stun.
 * SpellSpecialSkillEffect refreshes the level values and summons the building with fixed health
 * and attack, the attack raised by any skill addition. It then adds a CannonTowerUnit to the
 * tower's trigger object. CannonTowerUnit rolls the stun chance when each tower attack ends, and a
 * success starts a cooldown of the stun time plus one second. CannonTowerMissile makes the roll
 * when a missile starts and applies the stun when that missile's attack ends.
 */
using System;
using UnityEngine;
using UnitSpace;

public class CannonTower : MonoBehaviour {
	public string fileName = "HeroActive";
	public int desIndex = 27;
	
	public int addKey;
	public int curParms;
	public int maxParms = 4;
	public bool isSubjoin;
	public int subjoinParms;
	
	public string unitName = "炮塔";
	
	/// <summary>
	/// Level 0 gives 20 attack, 500 health, a 15 percent chance, a 1.25 second stun and a tower
	/// that lasts 45 seconds.
	/// </summary>
	public int[] atkList = new int[] {20, 30, 40, 50, 60};
	public int atkKey;
	private int atk;
	public int[] hpList = new int[] {500, 700, 900, 1100, 1300};
	public int hpKey = 1;
	private int hp;
	public int[] rateList = new int[]{15, 15, 15, 15, 15};
	public int rateKey = 2;
	private int rate;
	
	public float[] stuneList = new float[]{1.25f, 1.5f, 1.75f, 2f, 2.25f};
	public int stuneKey = 3;
	private float stune;
	
	public int delayTimeKey = 4;
	public float[] delayTimeList = new float[]{45f, 45f, 45f, 45f, 45f};
	private float delayTime;
	
	public int[] distanceList = new int[]{350, 350, 350, 350, 350};//范围距离
	public int distanceKey;
	private int distance;
		
	public void SpellSpecialSkillEffect (GameObject unit)
	{
		State state = unit.GetComponent<State>();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		// The addition starts at 0 and is cut to an int when it is added to attack, so 12.7 adds
		// 12.
		float addData = 0;
		SkillAddition skillAddition = GetComponent<SkillAddition>();
		if (skillAddition)	//技能附加
		{
			addData += skillAddition.AddData(state, addKey);
		}
		Vector3 targetPoint = Data.ApplyForPoint(unit.transform.position, skillInfo.spellPoint);
		GameObject go = Unit.SummonBuilding(unitName, state.playerId, targetPoint, state.transform.eulerAngles.y, delayTime);
		Unit.SummonedAddFixed(go, hp, atk + (int)addData, 2, 135, 0);
		GameObject cannonTower = go.GetComponent<State>().triggerCtrl.gameObject;
		CannonTowerUnit cannonTowerUnit = cannonTower.AddComponent<CannonTowerUnit>();
		// CannonTowerUnit has to sit on the trigger object, because CannonTowerMissile looks it up
		// through the speller's triggerCtrl.
		cannonTowerUnit.BaseData(rate, stune, GetComponent<SpellTarget>());
	}
	
	void AddSpecialInitiative (GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		AssignSpeSkillParms();
	}
	
	/// <summary>
	/// Pins the level, so later refreshes read subjoinParms instead of SkillInfo.parms.
	/// </summary>
	void SubjoinParms (int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	
	void AssignSpeSkill ()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if (!skillInfo.skillActive)
		{
			skillInfo.skillActive = gameObject;
			skillInfo.scriptName = GetType().Name;
		}
		
		if (!skillInfo.sprite)
		{
			if (Resources.Load ("skillIcon/" + GetType().Name))
			{
				skillInfo.sprite = (Sprite)Resources.Load ("skillIcon/" + GetType().Name, typeof(Sprite));
			}
		}
		if (skillInfo.skillType == SkillType.soul)
		{
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}
	
	void AssignSpeSkillParms ()
	{
		if (isSubjoin)
		{
			curParms = subjoinParms;
		}
		else
		{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// Levels above 4 clamp to 4, so parms 5 gives a 2.25 second stun and 1300 health.
		if (curParms > maxParms)
		{
			curParms = maxParms;
		}
		//等级换算		
		hp = hpList[curParms];
		atk = atkList[curParms];
		rate = rateList[curParms];
		stune = stuneList[curParms];
		distance = distanceList[curParms];
		delayTime = delayTimeList[curParms];
		
		SpellParms spellParms = GetComponent<SpellParms>();
		spellParms.levelParms[curParms].distance = distance;
	}
	
	void UploadSpeSkillIniDes ()	//发送技能初始描述
	{
		AssignSpeSkillParms();
		string[] desParameter = new string[5];
		
		desParameter[atkKey] = atk.ToString();
		desParameter[hpKey] = hp.ToString();
		desParameter[rateKey] = rate.ToString();
		desParameter[stuneKey] = stune.ToString();
		desParameter[delayTimeKey] = delayTime.ToString();

		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms spellParms = GetComponent<SpellParms>();
		if (spellParms)
		{
			skillInfo.currParms = spellParms.levelParms[curParms];
		}
		string oracle = string.Empty;
		if (GetComponent<SkillOracle>())
		{
			oracle = "◆ ";
		}
		skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), desParameter, fileName, desIndex.ToString());
	}
}

public class CannonTowerMissile : MonoBehaviour
{
	private float stune;
	private bool toDone;
	
	private void Start()
	{
		Missile missile = GetComponent<Missile>();
		missile.AddEventString(ref missile.atkEndEvent, "CannonTower");
		CannonTowerUnit cannonTower = missile.speller.GetComponent<State>().triggerCtrl.GetComponent<CannonTowerUnit>();
		toDone = cannonTower.IsCanDone(missile.target);
		stune = cannonTower.Stune;
	}
	
	/// <summary>
	/// The method name matches "CannonTower", the string registered on the missile's atkEndEvent,
	/// plus a Trigger suffix.
	/// </summary>
	private void CannonTowerTrigger()
	{
		if (!toDone)
		{
			return;
		}
		Missile missile = GetComponent<Missile>();
		
		UnitBuff.StuneUnit(missile.speller, missile.target, stune);
	}
}

public class CannonTowerUnit : MonoBehaviour
{
	private float rate;
	private float stune;
	private bool onCD;
	private CoolDelay coolDelay;
	private bool[] unitType;
    private bool[] relaType;
	
	void Start()
	{
		State state = transform.parent.GetComponent<State>();
		state.triggerCtrl.AddEventString(ref state.triggerCtrl.atkEndEvent, "CannonTower");
		coolDelay = state.AssignCoolDelay("CannonTowerStune");
	}
	
	void Update()
	{
		// onCD copies the cooldown state every frame, so IsCanDone can check a plain flag.
		if (coolDelay.OnCoolDelay)
		{
			if (!onCD)
			{
				onCD = true;
			}
		}
		else
		{
			if (onCD)
			{
				onCD = false;
			}
		}
	}
	
	public float Stune
	{
		get{return stune;}
	}
	
	/// <summary>
	/// The method name matches "CannonTower" plus a Trigger suffix. It acts on the unit the tower
	/// has just attacked.
	/// </summary>
	private void CannonTowerTrigger()
	{
		if (IsCanDone(GetComponent<TriggerCtrl>().attacked))
		{
			UnitBuff.StuneUnit(transform.parent.gameObject, GetComponent<TriggerCtrl>().attacked, stune);
		}
	}
	
	public bool IsCanDone (GameObject target)
	{
		if (onCD)
		{
			return false;
		}
		// Random.Range(0, 99) with ints returns 0 to 98, so a rate of 15 succeeds on 15 of 99
		// values, about 15.2 percent.
		if (UnityEngine.Random.Range(0, 99) < rate)
		{
			// The target filter applies only after a successful roll, and a target that is
			// filtered out starts no cooldown.
			if (UnitBuff.AllowTarget (transform.parent.gameObject, target, unitType, relaType))
			{
				// The cooldown is the stun time plus 1 second; at level 0 that means 2.25 seconds
				// before another stun can land.
				coolDelay.StartCoolDelay(stune + 1);
				return true;
			}
		}
		return false;
	}
	
	public void BaseData (float rateData, float stuneData, SpellTarget spellTarget)
	{
		// BaseData must run before the first attack ends, because IsCanDone reads unitType and
		// relaType.
		rate = rateData;
		stune = stuneData;
		unitType = spellTarget.unitType;
        relaType = spellTarget.relaType;
	}
}
