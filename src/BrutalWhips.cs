/*
 * Puts a stacking attack bonus and a health-loss buff on the skill's target for a set number of
 * the target's own attacks. SpellSpecialSkillEffect finds or adds one BrutalWhipsMono on the
 * target's trigger object and calls DelayTime. DelayTime resets the count, creates or resets both
 * buffs and sets the attack buff's duration. Each attack start raises the attack buff until the
 * count passes its limit, and then the attack buff and the mono are removed. BrutalWhipsBuff,
 * attached to the attack buff, asks the mono to delete the health buff when the attack buff leaves
 * its target.
 */
using UnityEngine;
using UnitSpace;

public class BrutalWhips : MonoBehaviour {
	public string fileName = "HeroActive";
	public int desIndex = 39;
	
	public int addKey = 1;
	public int curParms;
	public int maxParms = 4;
	public bool isSubjoin;
	public int subjoinParms;
	
	/// <summary>
	/// Example at level 0: up to 5 attacks, each adding 30 attack, a health loss of 3 percent of
	/// max HP, and a duration of 8 seconds.
	/// </summary>
	public int[] timeList = new int[]{5, 5, 5, 5, 5}; 		//攻击力上升次数
	public int timeKey;
	private int time;
	public int atkKey = 1;
	public float[] atkList = new float[] {30f, 40f, 50f, 60f, 70f}; 	//每次攻击攻击力上升数
	private float atk;
	public float[] hpRateList = new float[]{3f, 2.5f, 2f, 1.5f, 1f};	//最大生命值损失值百分比
	public int hpRateKey = 2;
	private float hpRate;
	
	public int delayTimeKey = 3;
	public float[] delayTimeList = new float[]{8f, 8f, 8f, 8f, 8f};
	private float delayTime;
	
	public int[] distanceList = new int[]{350, 350, 350, 350, 350};//范围距离
	public int distanceKey;
	private int distance;
		
	public void SpellSpecialSkillEffect (GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		float addData = atk;
		SkillAddition skillAddition = GetComponent<SkillAddition>();
		if (skillAddition)	//技能附加
		{
			// The addition is computed from the caster's State and raises the bonus added per
			// attack.
			addData += skillAddition.AddData(skillInfo.owner.GetComponent<State>(), addKey);
		}
		State state = skillInfo.spellTarget.GetComponent<State>();
		// Reusing an existing mono means a recast on the same target restarts its counter instead
		// of adding a second copy.
		BrutalWhipsMono brutalWhipsMono = state.triggerCtrl.GetComponent<BrutalWhipsMono>();
		if (!brutalWhipsMono)
		{
			brutalWhipsMono = state.triggerCtrl.gameObject.AddComponent<BrutalWhipsMono>();
		}
		brutalWhipsMono.DelayTime (gameObject, time, addData, hpRate, delayTime);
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
	/// Pins the level, so AssignSpeSkillParms uses subjoinParms instead of SkillInfo.parms.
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
		if (curParms > maxParms)
		{
			curParms = maxParms;
		}
		time = timeList[curParms];
		atk = atkList[curParms];
		hpRate = hpRateList[curParms];
		delayTime = delayTimeList[curParms];
		distance = distanceList[curParms];
		
		SpellParms spellParms = GetComponent<SpellParms>();
		// Only distance is written back into this level's SpellParms entry; range is left
		// unchanged.
		spellParms.levelParms[curParms].distance = distance;
	}
	
	void UploadSpeSkillIniDes ()	//发送技能初始描述
	{
		AssignSpeSkillParms();
		string[] desParameter = new string[4];
		
		desParameter[timeKey] = time.ToString();
		desParameter[atkKey] = atk.ToString();
		desParameter[hpRateKey] = hpRate.ToString();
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

public class BrutalWhipsBuff : MonoBehaviour
{
	private void Start()
	{
		BuffInfo bufInfo = GetComponent<BuffInfo>();
		bufInfo.AddRemoveTargetEvent("RemoveBrutalWhips");
	}
	
	/// <summary>
	/// The method name matches the string registered in Start plus a Trigger suffix, so the two
	/// must change together.
	/// </summary>
	private void RemoveBrutalWhipsTrigger()
	{
		BuffInfo bufInfo = GetComponent<BuffInfo>();
		State state = bufInfo.target.GetComponent<State>();
		BrutalWhipsMono brutalWhipsMono = state.triggerCtrl.GetComponent<BrutalWhipsMono>();
		if (brutalWhipsMono)
		{
			brutalWhipsMono.RemoveEffect();
		}
	}
}

public class BrutalWhipsMono : MonoBehaviour
{
	private int time;
	private int curTime;
	private GameObject atkBuff;
	private GameObject hpBuff;
	private BuffInfo buffInfo;
	private int border;
	private GameObject source;
	private SkillInfo skillInfo;
	/// <summary>
	/// atkBuff and hpBuff are created once and reused on recasts. source is the skill object whose
	/// SkillInfo border slot shows the current count.
	/// </summary>
	private float atk = -1;
	
	private void Start()
	{
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString(ref triggerCtrl.atkBeginEvent, "AtkBegin_BrutalWhips");
	}
	
	/// <summary>
	/// With atk 30 and time 5, attacks one to five set the buff value to 30, 60, 90, 120 and 150.
	/// The sixth attack clears the border text, deletes the attack buff and destroys this mono.
	/// </summary>
	private void AtkBegin_BrutalWhipsTrigger()
	{
		State state = transform.parent.GetComponent<State>();
		curTime++;
		if (curTime <= time)
		{
			skillInfo.BorderUISet(border, curTime.ToString());
			buffInfo = atkBuff.GetComponent<BuffInfo>();
			buffInfo.data = curTime * atk;
			state.ResetBuffEffect(buffInfo);
		}
		else
		{
			skillInfo.BorderUISet(border, string.Empty);
			state.DeleteSelectBuff(atkBuff);
			Destroy(this);
		}
	}
	
	public void DelayTime (GameObject skill, int timeData, float atkData, float hpData, float delayTime)
	{
		// When a different skill object casts on this target, the old skill's border slot is
		// cleared before skillInfo and border switch to the new source.
		if (!source || source != skill)
		{
			if (source)
			{
				skillInfo.BorderUISet(border, string.Empty);
			}
			source = skill;
			skillInfo = source.transform.parent.GetComponent<SkillInfo>();
			border = skillInfo.BorderIndex(source);
		}
		skillInfo.BorderUISet(border, curTime.ToString());
		time = timeData;
		atk = atkData;
		curTime = 0;
		State state = transform.parent.GetComponent<State>();
		if (!atkBuff)
		{
			atkBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/brutalWhips_atk"));
			atkBuff.transform.parent = transform;
			atkBuff.AddComponent<BrutalWhipsBuff>();
			buffInfo = atkBuff.GetComponent<BuffInfo>();
			buffInfo.BaseData(state.gameObject, skill);
			SkillMagic skillMagic = atkBuff.GetComponent<SkillMagic>();
			if (skillMagic)
			{
				skillMagic.AddTargetMagic(state.gameObject);
			}
			// Starting at 0 means the bonus appears only after the first attack that follows the
			// cast.
			buffInfo.data = 0;
			state.AddUnitBuff(atkBuff);
		}
		else
		{
			buffInfo = atkBuff.GetComponent<BuffInfo>();
			buffInfo.data = 0;
			state.ResetBuffEffect(buffInfo);
		}
		// The attack buff's duration is set again on every cast, for example to 8 seconds.
		buffInfo.DelayBuffTiming(state.gameObject, delayTime);
		if (!hpBuff)
		{
			hpBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/brutalWhips_hpRestore"));
			hpBuff.transform.parent = transform;
			buffInfo = hpBuff.GetComponent<BuffInfo>();
			// The value is negative: hpData percent of base plus bonus max HP. At 3 percent and
			// 1000 max HP it is -30, and it is recalculated on every cast.
			buffInfo.data = -1 * hpData * 0.01f * (state.HPBase + state.HPMagic);
			state.AddUnitBuff(hpBuff);
		}
		else
		{
			buffInfo = hpBuff.GetComponent<BuffInfo>();
			buffInfo.data = -1 * hpData * 0.01f * (state.HPBase + state.HPMagic);
			state.ResetBuffEffect(buffInfo);
		}
	}
	
	/// <summary>
	/// Reached through BrutalWhipsBuff when the attack buff leaves the target. It clears the border
	/// slot, deletes the health buff and removes this mono.
	/// </summary>
	public void RemoveEffect ()
	{
		skillInfo.BorderUISet(border, string.Empty);
		State state = transform.parent.GetComponent<State>();
		state.DeleteSelectBuff(hpBuff);
		Destroy(this);
	}
}
