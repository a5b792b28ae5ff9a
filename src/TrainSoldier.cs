/*
 * Summons or strengthens a general beside the caster, with stats scaled from the caster's HP and
 * soul core. It hands the level's reinforcement settings to a TrainSoldierMono on the caster's
 * trigger child. AssignSpeSkillParms picks the level row from the parallel tables and also writes
 * the cast distance into SpellParms. The other methods call it before they read time, rate or
 * duration values.
 */
using UnityEngine;

public class TrainSoldier : MonoBehaviour {
	
	public string fileName = "HeroActive";
	public int desIndex = 81;
	
	// 对局中传递的参数
	public int curParms, addKey = 4, maxParms = 4;
	/// <summary>
	/// These are the unit names passed to Unit.SummonNormal for the general and for the soldiers it
	/// spawns.
	/// </summary>
	public string mainSoldier = "将军", secoSoldier = "士兵";
	
	public bool isSubjoin;			// 附加在另一技能上
	public int subjoinParms;		// 附加技能时技能等级附加跟随
	
	// 技能效果
	public int timeKey;
	/// <summary>
	/// timeList gives how many of the general's finished attacks pass between soldier spawns.
	/// </summary>
	public int[] timeList = new int[]{6, 6, 6, 6, 6},
				 hpRateList = new int[]{50, 65, 80, 105, 120},	
				 atkRateList = new int[]{80, 100, 120, 140, 160},
				 defRateList = new int[]{15, 20, 25, 30, 35};
	int time, hpRate, atkRate, defRate;
	public int hpRateKey = 1, atkRateKey = 2, defRateKey = 3;
	
	public int lastTimeKey = 4;
	public float[] lastTimeList = new float[]{12f, 12f, 12f, 12f, 12f};
	float lastTime;
	
	public int distanceKey;
	public int[] distanceList = new int[]{450, 450, 450, 450, 450};
	int distance;
	
	#region 施法
	// 技能施放
	public void SpellSpecialSkillEffect(GameObject unit){
		State spellerState = unit.GetComponent<State>();
		// Without a soul core there are no intellect or strategy sums to scale from, so the cast
		// does nothing.
		if(!spellerState.soulCore){
			return;
		}
		
		SkillInfo skill = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		float lastData = lastTime;
		SkillAddition skillAdd = GetComponent<SkillAddition>();
		if(skillAdd){
			lastData += skillAdd.AddData(spellerState, addKey);
		}
		
		// 施术者的触发器子物体，绑定脚本并传递参数
		GameObject triggerCtrl = spellerState.triggerCtrl.gameObject;
		TrainSoldierMono mono = triggerCtrl.GetComponent<TrainSoldierMono>();
		if(!mono){
			mono = triggerCtrl.AddComponent<TrainSoldierMono>();
		}
		
		// 将军
		float hp = (spellerState.HPBase + spellerState.HPMagic) * hpRate * 0.01f,
			  atk = spellerState.soulCore.intellectSum * atkRate * 0.01f,
			  def = spellerState.soulCore.strategySum * defRate * 0.01f;
		// The names must be set before BaseData, which may summon a general right away.
		mono.SoldierName(mainSoldier, secoSoldier);
		// Example at level index 0 with 1000 total HP: hp is 500. Intellect 100 gives attack 80
		// and strategy 100 gives defence 15, and all are truncated to ints here.
		mono.BaseData(time, (int)hp, (int)atk, (int)def, lastData, skill.spellPoint);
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
		if(curParms > maxParms){
			curParms = maxParms;
		}
		
		// 为技能效果分配参数
		time = timeList[curParms];
		hpRate = hpRateList[curParms];
		atkRate = atkRateList[curParms];
		defRate = defRateList[curParms];
		lastTime = lastTimeList[curParms];
		distance = distanceList[curParms];
		// 父物体配置距离
		SpellParms spellParms = GetComponent<SpellParms>();
		// Writes into the shared level entry so the skill's cast distance follows this table; at
		// level index 3 it becomes 450.
		spellParms.levelParms[curParms].distance = distance;
	}
	
	// 技能描述
	private void UploadSpeSkillIniDes(){
		AssignSpeSkillParms();
		
		// Five slots are filled through the keys, by default time, HP, attack, defence and
		// duration at indexes 0 to 4; distance has no slot.
		string[] ds = new string[5];
		ds[timeKey] = time.ToString();
		ds[hpRateKey] = hpRate.ToString();
		ds[atkRateKey] = atkRate.ToString();
		ds[defRateKey] = defRate.ToString();
		ds[lastTimeKey] = lastTime.ToString();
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
