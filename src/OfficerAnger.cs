/*
 * Buff skill. The cast picks level values and hands attack, attack-speed, HP-loss, HP-restore and
 * duration values to an OfficerAngerMono on the target's trigger object. That component is created
 * on the first cast and reused on later ones, so a recast refreshes one buff set instead of
 * stacking a second. The other methods register the skill, fix its level and build its description
 * from the same tables.
 */
using UnityEngine;
using UnitSpace;
using System.Xml.Serialization;

public class OfficerAnger : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 6;
	public int addKey;
	public int curParms;
	public bool isSubjoin;
	public int subjoinParms;
	
	public int maxParms = 4;
	
	public int atkKey;
	public int[] atkList = new int[]{100, 150, 200, 250, 300}; 
	private int atk;
	
	public int atkSpdKey = 1;
	public float[] atkSpdList = new float[]{100, 150, 200, 250, 300}; 
	private float atkSpd;
	
	public int lostKey = 2;
	/// <summary>
	/// lost and restore are percentages; OfficerAngerMono multiplies them by 0.01.
	/// </summary>
	public float[] lostList = new float[]{5, 5, 5, 5, 5}; 
	private float lost;
	
	public int restoreKey = 3;
	public float[] restoreList = new float[]{50, 50, 50, 50, 50}; 
	private float restore;	
	
	public int lastKey = 4;
	public float[] lastList = new float[]{8f, 8f, 8f, 8f, 8f}; 
	private float last;	
	
	// 法术结算
	public void SpellSpecialSkillEffect(GameObject unit)
	{
		AssignSpeSkillParms();
		
		State state = unit.GetComponent<State>();
		// Looking the component up first means a recast only calls BaseData again on the existing
		// instance.
		OfficerAngerMono officerAngerMono = state.triggerCtrl.GetComponent<OfficerAngerMono>();
		if( !officerAngerMono )
		{
			officerAngerMono = state.triggerCtrl.gameObject.AddComponent<OfficerAngerMono>();
		}
		officerAngerMono.BaseData( gameObject, atk, atkSpd, lost, restore, last );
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
		// Only the first skill component to run fills skillActive and scriptName.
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
		
		// Only the upper end is clamped; levels above 4 use the last table entry, e.g. atk 300.
		if( curParms > maxParms )
		{
			curParms = maxParms;
		}
		
		atk = atkList[curParms];
		atkSpd = atkSpdList[curParms];
		lost = lostList[curParms];
		restore = restoreList[curParms];
		last = lastList[curParms];
	}
	
	// 简述说明
	private void UploadSpeSkillIniDes()
	{
		AssignSpeSkillParms();
		
		// The five slots match keys 0 to 4, each holding one value as text for the description
		// template.
		string[] sArray = new string[5];
		sArray[atkKey] = atk.ToString();
		sArray[atkSpdKey] = atkSpd.ToString();
		sArray[lostKey] = lost.ToString();
		sArray[restoreKey] = restore.ToString();
		sArray[lastKey] = last.ToString();
		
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

		// Appended text accumulates on repeat calls; a SkillOracle component adds the marker
		// prefix.
		skInfo.skillActiveDes +=  hatchSign + Data.CommonDescribe( skInfo, GetComponent<SkillAddition>(), sArray, fileName, desIndex.ToString() );
	}

}
