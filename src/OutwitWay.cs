/*
 * Area skill. It collects units around the casting unit that match the skill's unit and relation
 * types within the level range. If any are found, it passes them, with attack and attack-speed
 * values and a duration, to an OutwitWayMono on the caster's trigger object. Level selection,
 * registration and the description all use tables indexed by the clamped level.
 */
using UnityEngine;
using UnitSpace;
using System.Xml.Serialization;

public class OutwitWay : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 92;
	/// <summary>
	/// addKey 3 is the same slot as delayKey, so the SkillAddition bonus lengthens delay, not
	/// range.
	/// </summary>
	public int addKey = 3;
	public int curParms;
	public bool isSubjoin;
	public int subjoinParms;
	
	public int maxParms = 4;
	
	public int rangeKey;
	public float[] rangeList = new float[]{350f, 375f, 400f, 425f, 450f}; 
	private float range;
	
	public int atkKey = 1;
	public float[] atkList = new float[]{20f, 25f, 30f, 35f, 40f}; 
	private float atk;
	
	public int atkSpdKey = 2;
	public float[] atkSpdList = new float[]{15f, 20f, 25f, 30f, 35f}; 
	private float atkSpd;
	
	public int delayKey = 3;
	public float[] delayList = new float[]{8f, 8f, 8f, 8f, 8f}; 
	private float delay;

	public void SpellSpecialSkillEffect(GameObject unit)
	{
		State state = unit.GetComponent<State>();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();

		// Example: delay 8 with a bonus of 2 gives tempDelay 10, while the description still shows
		// 8.
		float tempDelay = delay;
		SkillAddition skArd = GetComponent<SkillAddition>();
		if( skArd )
		{
			tempDelay += skArd.AddData(state, addKey);
		}
		
		// range is not boosted here. An empty result ends the cast before any component is added.
		GameObject[] fitTargets = Unit.GetRangeUnits( state, range, skillInfo.unitType, skillInfo.relaType );
		if( fitTargets.Length == 0 )
		{
			return;
		}
		
		// The component is reused across casts, so BaseData is called again on the existing one.
		OutwitWayMono outwitWayMono = state.triggerCtrl.GetComponent<OutwitWayMono>();
		if( !outwitWayMono )
		{
			outwitWayMono = state.triggerCtrl.gameObject.AddComponent<OutwitWayMono>();
		}
		outwitWayMono.BaseData( gameObject, fitTargets, atk, atkSpd, tempDelay );
	}
	
	// 特殊技能主动指令添加
	private void AddSpecialInitiative(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();		
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType;
		skillInfo.relaType = spellTarget.relaType;
		skillInfo.spellType = spellTarget.spellType;
		
		AssignSpeSkillParms();
	}	
	
	private void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	
	// 分配技能信息
	private void AssignSpeSkill()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// Only the first skill component to run fills skillActive.
		if( !skillInfo.skillActive )
		{
			skillInfo.skillActive = this.gameObject;
			skillInfo.scriptName = this.GetType().Name;
		}
		
		if( !skillInfo.sprite )
		{
			if( Resources.Load("skillIcon/"+this.GetType().Name) )
			{
				skillInfo.sprite = (Sprite)Resources.Load("skillIcon/"+this.GetType().Name, typeof(Sprite));
			}
		}
		
		if( skillInfo.skillType == SkillType.soul )
		{
			skillInfo.typeName = Data.LoadSkillName( fileName, desIndex.ToString() );
		}
	}
	
	// 分配技能参数
	private void AssignSpeSkillParms()
	{
		if( isSubjoin )
		{
			curParms = subjoinParms;
		}
		else
		{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}		
		
		// Example: parms 5 is clamped to 4, giving range 450, atk 40 and atkSpd 35.
		if( curParms > maxParms )
		{
			curParms = maxParms;
		}
		
		range = rangeList[curParms];
		atk = atkList[curParms];
		atkSpd = atkSpdList[curParms];
		delay = delayList[curParms];
	}
	
	// 简述说明
	private void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		
		// The four slots match keys 0 to 3.
		string[] sArray = new string[4];
		
		sArray[rangeKey] = range.ToString();
		sArray[atkKey] = atk.ToString();
		sArray[atkSpdKey] = atkSpd.ToString();
		sArray[delayKey] = delay.ToString();
		
		SkillInfo skInfo   = transform.parent.GetComponent<SkillInfo>();
		SpellParms spParms = GetComponent<SpellParms>();
		if( spParms )
		{
			skInfo.currParms = spParms.levelParms[curParms];
		}
		
		string hatchSign = string.Empty;
		if( GetComponent<SkillOracle>() )
		{
			hatchSign = "◆ ";
		}

		skInfo.skillActiveDes +=  hatchSign + Data.CommonDescribe( skInfo, GetComponent<SkillAddition>(), sArray, fileName, desIndex.ToString() );
	}
}
