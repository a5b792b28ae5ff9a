/*
 * Sets up a ground net trap skill. AssignSpeSkillParms picks the per-level table values into
 * working fields. The cast spawns a sphere-frame object at the spell point, and a NetPitfallUnit
 * on that object later snares the units inside it. The description string is built from the same
 * values. Every entry method calls AssignSpeSkillParms first, because fields such as range or
 * lastTime are only valid after it runs.
 */
using UnityEngine;
using UnitSpace;
using System.Xml.Serialization;

public class NetPitfall : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 30;
	public int curParms;
	public bool isSubjoin;
	public int subjoinParms;
	
	public int addKey = 1;
	
	/// <summary>
	/// maxParms caps the level index. Each table below holds five entries, so indexes 0 to 4 are
	/// the valid levels.
	/// </summary>
	public int maxParms = 4;
	
	/// <summary>
	/// Each ...Key field gives the slot its value takes in the description array passed to
	/// Data.CommonDescribe. The four keys used there must stay distinct and below 4.
	/// </summary>
	public int lastTimeKey;
	public int[] lastTimeList = new int[]{40, 40, 40, 40, 40}; 
	private int lastTime;
	
	public int rangeKey = 1;
	public int[] rangeList = new int[]{150, 175, 200, 225, 250}; 
	private int range;
	
	public int trapTimeKey = 2;
	public float[] trapTimeList = new float[]{3.0f, 3.5f, 4.0f, 4.5f, 5.0f}; 
	private float trapTime;
	
	public int delayTimeKey = 3;
	public float[] delayTimeList = new float[]{2.0f, 2.0f, 1.5f, 1.0f, 1.0f}; 
	private float delayTime;
	
	public int distanceKey;
	public int[] distanceList = new int[]{350, 375, 400, 425, 450}; 	
	private int distance;	
	
	// 法术结算
	public void SpellSpecialSkillEffect(GameObject unit)
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		
		// The SkillAddition bonus uses slot addKey, which is 1, the same slot as rangeKey. It is
		// computed from the owner's State, and the frame gets the boosted radius.
		float tempRange = range;
		SkillAddition skArd = GetComponent<SkillAddition>();
		if( skArd )
		{
			tempRange += skArd.AddData(skillInfo.owner.GetComponent<State>(), addKey);
		}
		
		GameObject unitRange = UnitRange.FitUnitSphereFrame( unit, skillInfo.spellPoint, tempRange, GetComponent<SpellTarget>() );
		GameObject effect = Skill.EffectOnPoint( skillInfo.spellPoint, "ensnare" );
		// Parenting the ensnare effect under the frame ties it to the frame object, which
		// NetPitfallUnit destroys when it fires or expires.
		effect.transform.parent = unitRange.transform;
		
 		NetPitfallUnit netPitfallUnit = unitRange.AddComponent<NetPitfallUnit>();
		netPitfallUnit.BaseData( unit, lastTime, delayTime, trapTime );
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
		// From here on, AssignSpeSkillParms takes the level from subjoinParms instead of
		// SkillInfo.parms.
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}

	// 分配技能信息
	private void AssignSpeSkill()
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		// Only the first skill component to run registers itself; a filled skillActive is left
		// alone.
		if( !skillInfo.skillActive )
		{
			skillInfo.skillActive = this.gameObject;
			skillInfo.scriptName = this.GetType().Name;
		}
		
		if( !skillInfo.sprite )
		{
			// The icon is looked up under skillIcon/ by this class's name, so renaming the class
			// changes which sprite is found.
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
		
		// Example: a SkillInfo.parms of 6 is clamped to 4, giving range 250, trapTime 5.0 and
		// delayTime 1.0.
		if( curParms > maxParms )
		{
			curParms = maxParms;
		}
		
		lastTime = lastTimeList[curParms];
		range = rangeList[curParms];
		trapTime = trapTimeList[curParms];
		delayTime = delayTimeList[curParms];	
		distance = distanceList[curParms];		
		
		
		float tempRange = range;
		SkillAddition skArd = GetComponent<SkillAddition>();
		if( skArd )
		{
			SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
			if( skillInfo.owner )
			{
				tempRange += skArd.AddData(skillInfo.owner.GetComponent<State>(), addKey);
			}
			else
			{
				// Without an owner, the bonus is computed from Data.ctrlTarget's State instead.
				tempRange += skArd.AddData(Data.ctrlTarget.GetComponent<State>(), addKey);
			}
		}
		
		SpellParms spellParms = GetComponent<SpellParms>();
		// Writes this level's distance and boosted range into SpellParms. That component is not
		// checked for null here, so it must exist on this object.
		spellParms.levelParms[curParms].distance = distance;
		spellParms.levelParms[curParms].range = tempRange;
	}
	
	// 简述说明
	private void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		
		string[] sArray = new string[4];
		
		sArray[lastTimeKey] = lastTime.ToString();
		// The description shows the base range, not the boosted range stored in SpellParms.
		sArray[rangeKey]    = range.ToString();
		sArray[trapTimeKey] = trapTime.ToString();
		sArray[delayTimeKey] = delayTime.ToString();
		
		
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

		// The text is appended, so each call adds another copy to skillActiveDes. A SkillOracle
		// component prefixes it with a marker.
		skInfo.skillActiveDes +=  hatchSign + Data.CommonDescribe( skInfo, GetComponent<SkillAddition>(), sArray, fileName, desIndex.ToString() );
	}
}
