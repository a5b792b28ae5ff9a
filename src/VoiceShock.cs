/*
 * Casts a shout centred on the skill owner that damages every unit in range and slows its attack
 * and movement. AssignSpeSkillParms must run first, since it fills range, damage and the three
 * slow values from the current level's row of the parallel tables. UploadSpeSkillIniDes reuses
 * those values to build the description text.
 */
using UnityEngine;

/// <summary>
/// Unity adds these components when the script is attached in the editor, so the GetComponent calls
/// for SpellTarget and SpellParms below find them.
/// </summary>
[RequireComponent(typeof(SpellTarget), typeof(SpellDeploy), typeof(SpellParms))]
public class VoiceShock : MonoBehaviour {
	
	public string fileName = "HeroActive";
	public int desIndex = 8;
	
	// 对局中传递的参数
	public int curParms, addKey = 1, maxParms = 4;
	
	public bool isSubjoin;			// 附加在另一技能上
	public int subjoinParms;		// 附加技能时技能等级附加跟随
	
	// 技能伤害类型
	public UnitSpace.DamageType damageType;
	
	// 技能效果
	public int rangeKey;
	public int[] rangeList = new int[]{225, 225, 225, 225, 225},
				 dataList = new int[]{75, 125, 175, 225, 275};
	int range, data;
	public int dataKey = 1;
	
	public int atkSpdKey = 2;
	/// <summary>
	/// Slow amounts per level; they are passed straight to UnitBuff.RetardUnit together with
	/// delayTime.
	/// </summary>
	public float[] atkSpdList = new float[]{25f, 30f, 35f, 40f, 45f};
	float atkSpd;
	
	public int movSpdKey = 3;
	public float[] movSpdList = new float[]{15f, 20f, 25f, 30f, 35f};
	float movSpd;
	
	public int delayTimeKey = 4;
	public float[] delayTimeList = new float[]{5f, 5f, 5f, 5f, 5f};
	float delayTime;
	
	#region 施法
	// 技能施放
	public void SpellSpecialSkillEffect(GameObject unit){
		SkillInfo skill = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		
		// The effect is centred on skill.owner, not on the unit argument.
		VoiceShockEffect(skill.owner, skill);
	}
	
	// 技能效果
	private void VoiceShockEffect(GameObject source, SkillInfo skillInfo){
		Skill.EffectUnit(source, "voiceShock", "head", false);
		
		// At level index 2 the base damage is 175, before any addition bonus.
		float voiceShock = data;
		SkillAddition skillAdd = GetComponent<SkillAddition>();
		if(skillAdd){
			voiceShock += skillAdd.AddData(source.GetComponent<State>(), addKey);
		}
		GameObject atkUnit = Instantiate(Resources.Load("BuffMagic/voiceShock_atkSpd")) as GameObject;
		GameObject speedUnit = Instantiate(Resources.Load("BuffMagic/voiceShock_movSpd")) as GameObject;
		
		// 伤害与减速
		State unitState;
		GameObject[] units = Unit.GetRangeUnits(source, range, skillInfo.unitType, skillInfo.relaType);
		foreach(GameObject unit in units){
			// Entries may already be destroyed, so they are skipped.
			if(unit){
				unitState = unit.GetComponent<State>();
				// Damage comes before the slow, so each unit takes both in one pass; level index 4
				// deals 275 and slows attack by 45 and movement by 35 with delay 5.
				unitState.SkillDamage(source, voiceShock, damageType, skillInfo.skillType);
				UnitBuff.RetardUnit(unitState, atkSpd, movSpd, delayTime);
			}
		}
		
		// 摧毁人物数据
		Destroy(atkUnit);
		Destroy(speedUnit);
	}
	#endregion
	
	#region 三种初始化技能
	// 1. 初始特殊技能设置
	// >> 脚本特殊初始设置
	private void AddSpecialInitiative(GameObject unit){
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget target = GetComponent<SpellTarget>();
		skillInfo.unitType = target.unitType;
		skillInfo.relaType = target.relaType;
		skillInfo.spellType = target.spellType;
		
		AssignSpeSkillParms();
	}
	
	// 2. 技能增加新脚本
	private void SubjoinParms(int level){
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	
	// 3. 对局中准备技能时脚本调用
	private void AssignSpeSkill(){
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if(!skillInfo.skillActive){
			skillInfo.skillActive = gameObject;
			skillInfo.scriptName = GetType().Name;
		}
		if(!skillInfo.sprite && Resources.Load("skillIcon/"+ GetType().Name)){
			skillInfo.sprite = Resources.Load("skillIcon/"+ GetType().Name, typeof(Sprite)) as Sprite;
		}
		if(skillInfo.skillType == UnitSpace.SkillType.soul){
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}
	#endregion
	
	#region 参数和描述
	private void AssignSpeSkillParms(){
		if(isSubjoin){
			curParms = subjoinParms;
		}
		else{
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		// Only an upper clamp is applied: a level above 4 reuses the last table entry.
		if(curParms > maxParms){
			curParms = maxParms;
		}
		
		// 为技能效果分配参数
		range = rangeList[curParms];
		data = dataList[curParms];
		atkSpd = atkSpdList[curParms];
		movSpd = movSpdList[curParms];
		delayTime = delayTimeList[curParms];
	}
	
	// 技能描述
	private void UploadSpeSkillIniDes(){
		AssignSpeSkillParms();
		
		// Indexes come from the key fields, by default range, damage, attack slow, movement slow
		// and duration in slots 0 to 4.
		string[] ds = new string[5];
		ds[rangeKey] = range.ToString();
		ds[dataKey] = data.ToString();
		ds[atkSpdKey] = atkSpd.ToString();
		ds[movSpdKey] = movSpd.ToString();
		ds[delayTimeKey] = delayTime.ToString();
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms parms = GetComponent<SpellParms>();
		if(parms){
			skillInfo.currParms = parms.levelParms[curParms];
		}
		
		string oracle = string.Empty;
		if(GetComponent<SkillOracle>()){
			oracle = "◆ ";
		}
		skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), ds,
			fileName, desIndex.ToString());
	}
	#endregion
}
