/*
 * Places a healing fog at the cast point. A sphere-frame object, with the level's range and
 * lasting sprayTime, carries a WaterFogUnits that holds the heal amount, and it is parented under
 * the spawned effect. AssignSpeSkillParms selects the level row and also writes range and distance
 * into SpellParms, so the skill's targeting follows these tables.
 */
using UnityEngine;

public class WaterFog : MonoBehaviour {
	
	public string fileName = "HeroActive";
	public int desIndex = 79;
	
	// 对局中传递的参数
	public int curParms, addKey = 1, maxParms = 4;
	
	public bool isSubjoin;			// 附加在另一技能上
	public int subjoinParms;		// 附加技能时技能等级附加跟随
	
	// 技能效果
	public int rangeKey, dataKey = 1;
	public int[] rangeList = new int[]{125, 125, 125, 125, 125},
				 dataList = new int[]{20, 25, 30, 35, 40},
				 sprayTimeList = new int[]{8, 8, 8, 8, 8};
	int range, data, sprayTime;
	
	public int sprayTimeKey = 2, distanceKey;
	public int[] distanceList = new int[]{350, 350, 350, 350, 350};
	int distance;
	
	#region 施法
	// 技能施放
	public void SpellSpecialSkillEffect(GameObject unit){
		SkillInfo skill = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		// At level index 1 each heal pass gives 25 plus any addition bonus; the bonus reads the
		// skill owner's State.
		float skillData = data;
		SkillAddition skillAdd = GetComponent<SkillAddition>();
		if(skillAdd){
			skillData += skillAdd.AddData(skill.owner.GetComponent<State>(), addKey);
		}
		// 发动技能单位上脚本对目标发生效果
		GameObject fit = UnitRange.FitUnitSphereFrame(unit, skill.spellPoint, range, sprayTime,
			GetComponent<SpellTarget>());
		
		// The heal amount travels with the sphere object, since the fog keeps working after this
		// method returns.
		WaterFogUnits units = fit.AddComponent<WaterFogUnits>();
		units.BaseData(gameObject, skillData);
		
		// 指定地点特效
		GameObject effect = Skill.EffectOnPoint(skill.spellPoint, "waterFog");
		// Parenting the sphere under the effect lets WaterFogUnits reach the effect through
		// transform.parent when the fog ends.
		fit.transform.parent = effect.transform;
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
		// Only an upper clamp is applied, which keeps the index inside the five-entry tables.
		if(curParms > maxParms){
			curParms = maxParms;
		}
		
		// 为技能效果分配参数
		range = rangeList[curParms];
		data = dataList[curParms];
		sprayTime = sprayTimeList[curParms];
		distance = distanceList[curParms];
		// 父物体配置范围
		SpellParms spellParms = GetComponent<SpellParms>();
		// At every level this writes range 125 and distance 350 into the current level entry.
		spellParms.levelParms[curParms].range = range;
		spellParms.levelParms[curParms].distance = distance;
	}
	
	// 技能描述
	private void UploadSpeSkillIniDes(){
		AssignSpeSkillParms();
		
		// Three slots, by default range, heal amount and spray time at indexes 0 to 2; distance is
		// not shown.
		string[] ds = new string[3];
		ds[dataKey] = data.ToString();
		ds[rangeKey] = range.ToString();
		ds[sprayTimeKey] = sprayTime.ToString();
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
