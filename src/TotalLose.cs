/*
 * Casts a skill that links the caster to a random set of enemies in range, and hands the relay
 * rate and duration to a TotalLoseMono on the caster's trigger child. Every entry point first
 * calls AssignSpeSkillParms, which picks the current level's row from the four parallel tables.
 * Range, count, rate and delay hold valid values only after that call.
 */
using UnityEngine;

public class TotalLose : MonoBehaviour {
	
	public string fileName = "HeroActive";
	public int desIndex = 98;
	
	// 对局中传递的参数
	public int curParms, addKey = 2, maxParms = 4;
	
	public bool isSubjoin;			// 附加在另一技能上
	public int subjoinParms;		// 附加技能时技能等级附加跟随
	
	// 技能效果
	public int rangeKey;
	public int[] rangeList = new int[]{350, 350, 350, 350, 350},
				 countList = new int[]{5, 5, 5, 5, 5},
				 rateList = new int[]{100, 110, 120, 130, 140},
				 delayList = new int[]{8, 9, 10, 11, 12};
	int range, count, rate, delay;
	public int countKey = 1, rateKey = 2, delayKey = 3;
	
	#region 施法
	// 技能施放
	public void SpellSpecialSkillEffect(GameObject unit){
		State spellerState = unit.GetComponent<State>();
		SkillInfo skill = transform.parent.GetComponent<SkillInfo>();
		
		AssignSpeSkillParms();
		
		// The rate is a percentage: at level index 2 it is 120 plus any addition bonus, and
		// TotalLoseMono later turns it into a 1.2 multiplier.
		float mianRate = rate;
		SkillAddition skillAdd = GetComponent<SkillAddition>();
		if(skillAdd){
			mianRate += skillAdd.AddData(spellerState, addKey);
		}
		
		// 施术者的触发器子物体，绑定脚本并传递参数
		GameObject[] fitUnits = Unit.GetRangeLockedEnemys(unit, range, skill.unitType, skill.relaType);
		fitUnits = Unit.GetRandomLockedEnemys(fitUnits, count);
		// If no enemy is picked, nothing is attached and no buff starts.
		if(fitUnits.Length == 0){
			return;
		}
		// An existing mono is reused, so a recast refreshes its buffs instead of adding a second
		// handler.
		TotalLoseMono mono = spellerState.triggerCtrl.GetComponent<TotalLoseMono>();
		if(!mono){
			mono = spellerState.triggerCtrl.gameObject.AddComponent<TotalLoseMono>();
		}
		mono.BaseData(unit, gameObject, fitUnits, mianRate, delay);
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
		// Only an upper clamp is applied: a stored level of 7 becomes 4, which gives range 350,
		// count 5, rate 140 and delay 12.
		if(curParms > maxParms){
			curParms = maxParms;
		}
		
		// 为技能效果分配参数
		range = rangeList[curParms];
		count = countList[curParms];
		rate = rateList[curParms];
		delay = delayList[curParms];
	}
	
	// 技能描述
	private void UploadSpeSkillIniDes(){
		AssignSpeSkillParms();
		
		// The slots follow the key fields, which by default put range, count, rate and delay at
		// indexes 0 to 3 for the description template.
		string[] ds = new string[4];
		ds[rangeKey] = range.ToString();
		ds[countKey] = count.ToString();
		ds[rateKey] = rate.ToString();
		ds[delayKey] = delay.ToString();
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
